using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CppCLRWinformsProjekt;
using Xunit;

// One form at a time: Mono's Windows Forms and the console capture are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Program.Main does, on its own STA thread, runs a script on the form once
/// it is up, and answers the dialogs it opens: file dialogs with the queued paths, a folder
/// browser with OK, message boxes by closing them and keeping their text.
/// </summary>
static class FormDriver
{
	public static readonly List<string> Messages = new List<string>();
	private static readonly Queue<string> answers = new Queue<string>();

	public static void Answer(string path) { answers.Enqueue(path); }

	public static string Run(Action<Form1> script)
	{
		Exception failure = null;
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Messages.Clear();
		answers.Clear();
		string root = AppDomain.CurrentDomain.BaseDirectory;
		while (!System.IO.File.Exists(Path.Combine(root, "README.md"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
		Environment.CurrentDirectory = root;
		Thread thread = new Thread(() =>
		{
			// Mono does not tick a timer again while its handler runs, so dialogs get their own.
			System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer { Interval = 100 };
			dialogs.Tick += (s, e) =>
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
					AnswerDialog(dialog);
			};
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form1 form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
				if (form == null) return;
				timer.Dispose();
				try { script(form); }
				catch (Exception ex) { failure = ex; }
				dialogs.Dispose();
				form.Close();
			};
			dialogs.Start();
			timer.Start();
			Console.SetOut(output);
			Program.Main();
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		thread.Join();
		Console.SetOut(console);
		if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
		return output.ToString();
	}

	private static void AnswerDialog(Form dialog)
	{
		if (dialog is Form1) return;
		List<Control> controls = All(dialog).ToList();
		FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
		ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
		if (text != null)
		{
			Messages.Add((string)text.GetValue(dialog));
			dialog.Close();
		}
		else if (fileName != null)
		{
			fileName.Text = answers.Dequeue();
			controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
		}
		else
			controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
	}

	private static IEnumerable<Control> All(Control parent)
	{
		foreach (Control c in parent.Controls)
		{
			yield return c;
			foreach (Control k in All(c)) yield return k;
		}
	}

	public static T Get<T>(Form1 form, string field)
	{
		return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	public static void Click(Form1 form, string button)
	{
		Get<Button>(form, button).PerformClick();
	}

	/// <summary>Clicks the content of a grid cell, as a mouse click on a button or check box does.</summary>
	public static void ClickCell(Form1 form, string grid, int row, string column)
	{
		DataGridView view = Get<DataGridView>(form, grid);
		view.CurrentCell = view.Rows[row].Cells[column];
		typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(view, new object[] { new DataGridViewCellEventArgs(view.Columns[column].Index, row) });
	}

	/// <summary>Lets the form's timers run until condition holds, ten seconds at the most.</summary>
	public static void WaitFor(Func<bool> condition)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition() && DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	/// <summary>Writes lines to a new temporary file and returns its path.</summary>
	public static string File(params string[] lines)
	{
		string path = Path.GetTempFileName();
		System.IO.File.WriteAllLines(path, lines);
		return path;
	}
}
