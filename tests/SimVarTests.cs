/*
 * Tests loading SimVars from a file of name,unit[,set] lines, ticking entries active, subscribing
 * and setting values. Each entry goes into one category grid whose ID column holds its index in
 * the file. Lines ending in set also go to the settable grid, numbered from 0. textBox1 shows
 * active/loaded counts and textBox7 the settable count.
 */
using System;
using System.Windows.Forms;
using CppCLRWinformsProjekt;
using Xunit;

public class SimVarTests
{
	private static readonly string[] file =
	{
		"PLANE ALTITUDE,feet",
		"LIGHT LANDING,bool,set",
		"AUTOPILOT MASTER,bool",
		"FUEL TOTAL QUANTITY,gallons,set",
		"AIRSPEED INDICATED,knots",
	};

	private static void Load(Form1 form, params string[] lines)
	{
		FormDriver.Answer(FormDriver.File(lines));
		FormDriver.Click(form, "button4");
	}

	/// <summary>Loads the file, ticks LIGHT LANDING and FUEL TOTAL QUANTITY, and subscribes.</summary>
	private static void LoadAndSubscribeTwo(Form1 form)
	{
		Load(form, file);
		FormDriver.ClickCell(form, "dataGridView1", 0, "column3DataGridViewCheckBoxColumn");
		FormDriver.ClickCell(form, "dataGridView17", 0, "dataGridViewCheckBoxColumn12");
		FormDriver.Click(form, "button3");
	}

	private static object Cell(Form1 form, string grid, int row, string column)
	{
		return FormDriver.Get<DataGridView>(form, grid).Rows[row].Cells[column].Value;
	}

	[Fact]
	public void Loading_fills_category_grids_settable_list_and_counts()
	{
		FormDriver.Run(form =>
		{
			Load(form, file);
			foreach (string grid in new[] { "dataGridView1", "dataGridView2", "dataGridView7", "dataGridView16", "dataGridView17" })
				Assert.Equal(1, FormDriver.Get<DataGridView>(form, grid).Rows.Count);
			Assert.Equal(1, Cell(form, "dataGridView1", 0, "column1DataGridViewTextBoxColumn"));
			// None of the five loaded entries is active yet, and two lines end in set.
			Assert.Equal("0/5", FormDriver.Get<TextBox>(form, "textBox1").Text);
			Assert.Equal("2", FormDriver.Get<TextBox>(form, "textBox7").Text);
			Assert.Equal(new object[] { 0, 1 }, new[] { Cell(form, "dataGridView20", 0, "dataGridViewTextBoxColumn35"), Cell(form, "dataGridView20", 1, "dataGridViewTextBoxColumn35") });
		});
	}

	[Fact]
	public void Bad_lines_are_reported()
	{
		FormDriver.Run(form =>
		{
			Load(form, "NOT A VARIABLE,feet", "LIGHT TAXI,furlongs", "LIGHT NAV", "LIGHT TAXI,bool");
			Assert.Equal(new[] { "Wrong SimVar: Line ?0", "Wrong SimVar: Line ?1", "Too few items in a line: 2 LIGHT NAV" }, FormDriver.Messages);
			Assert.Equal("0/1", FormDriver.Get<TextBox>(form, "textBox1").Text);
		});
	}

	[Fact]
	public void Ticking_active_box_follows_into_entry()
	{
		FormDriver.Run(form =>
		{
			Load(form, file);
			var records = FormDriver.Get<cliext.vector<SimConnectVars>>(form, "SimRecs");
			FormDriver.ClickCell(form, "dataGridView1", 0, "column3DataGridViewCheckBoxColumn");
			// Row 0 of the Lights grid is entry 1 in SimRecs, so each click on its check box flips
			// that entry's active flag.
			Assert.True(records[1].active);
			FormDriver.ClickCell(form, "dataGridView1", 0, "column3DataGridViewCheckBoxColumn");
			Assert.False(records[1].active);
		});
	}

	[Fact]
	public void Subscribe_counts_active_entries()
	{
		FormDriver.Run(form =>
		{
			LoadAndSubscribeTwo(form);
			Assert.Equal("SUBSCRIBED", FormDriver.Get<TextBox>(form, "textBox3").Text);
			// The two ticked entries make two of five active.
			Assert.Equal("2/5", FormDriver.Get<TextBox>(form, "textBox1").Text);
		});
	}

	[Fact]
	public void Set_value_shows_in_refreshed_grid_also_after_resubscribing()
	{
		FormDriver.Run(form =>
		{
			LoadAndSubscribeTwo(form);
			FormDriver.Click(form, "button2");
			DataGridView settable = FormDriver.Get<DataGridView>(form, "dataGridView20");

			settable.Rows[0].Cells["SimVarsetParam"].Value = "1";
			FormDriver.ClickCell(form, "dataGridView20", 0, "SimVarSetFire");
			// The value comes back through timer2's dispatch of the simulator's data and the
			// refresh started by button2, so the test pumps messages until it shows.
			FormDriver.WaitFor(() => Convert.ToDouble(Cell(form, "dataGridView1", 0, "Value")) == 1);
			Assert.Equal(1.0, Cell(form, "dataGridView1", 0, "Value"));

			// Subscribing again and then setting the second settable entry checks that values
			// still reach their rows after a resubscribe.
			FormDriver.Click(form, "button3");
			settable.Rows[1].Cells["SimVarsetParam"].Value = "20.5";
			FormDriver.ClickCell(form, "dataGridView20", 1, "SimVarSetFire");
			FormDriver.WaitFor(() => Convert.ToDouble(Cell(form, "dataGridView17", 0, "dataGridViewTextBoxColumn29")) == 20.5);
			Assert.Equal(20.5, Cell(form, "dataGridView17", 0, "dataGridViewTextBoxColumn29"));
			// textBox4 shows the name the simulator reports when the connection opens.
			Assert.Equal("SimConnect stand-in", FormDriver.Get<TextBox>(form, "textBox4").Text);

			FormDriver.Click(form, "button1");
			Assert.False(FormDriver.Get<Timer>(form, "timer1").Enabled);
		});
	}
}
