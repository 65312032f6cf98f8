/*
 * Drives the form's media features through FormDriver: sound files from a folder, radio stations
 * and speech lines from files, voice choice and COM port listing. Each test clicks a load button
 * and checks the count box. It then clicks a row's button and looks for the player's or
 * synthesizer's console line in the captured output.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class MediaTests
{
	[Fact]
	public void Sound_folder_lists_its_mp3_files_and_plays_one()
	{
		// Only the two .mp3 files should be listed; notes.txt checks that other extensions are
		// left out, so the count is 2.
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		foreach (string name in new[] { "gear.mp3", "flaps.mp3", "notes.txt" })
			File.WriteAllText(Path.Combine(folder, name), "");
		string played = null;
		string output = FormDriver.Run(form =>
		{
			// FormDriver answers the folder browser only by pressing OK, so the folder is chosen
			// by making it the current directory before the click.
			Environment.CurrentDirectory = folder;
			FormDriver.Click(form, "button9");
			Assert.Equal("2", FormDriver.Get<TextBox>(form, "textBox10").Text);
			// The name is read from row 1 before playing, so the expected path does not depend on
			// the order the files are listed in.
			played = (string)FormDriver.Get<DataGridView>(form, "dataGridView22").Rows[1].Cells[1].Value;
			FormDriver.ClickCell(form, "dataGridView22", 1, "dataGridViewButtonColumn8");
		});
		Assert.Contains("Media player playing " + Path.Combine(folder, played), output);
	}

	[Fact]
	public void Stations_load_and_one_plays()
	{
		string output = FormDriver.Run(form =>
		{
			// Each station line is name,URL, and row 1 holds the second line, so its URL is the
			// one played.
			FormDriver.Answer(FormDriver.File("Jazz,http://radio.example/jazz", "Rock,http://radio.example/rock"));
			FormDriver.Click(form, "button11");
			Assert.Equal("2", FormDriver.Get<TextBox>(form, "textBox11").Text);
			FormDriver.ClickCell(form, "dataGridView23", 1, "dataGridViewButtonColumn9");
		});
		Assert.Contains("Media player playing http://radio.example/rock", output);
	}

	[Fact]
	public void Station_line_without_url_is_reported()
	{
		FormDriver.Run(form =>
		{
			FormDriver.Answer(FormDriver.File("Jazz", "Rock,http://radio.example/rock"));
			FormDriver.Click(form, "button11");
			// The first line has no URL, so it is reported and skipped, leaving one station.
			Assert.Equal(new[] { "Too few arguments in line ? 0" }, FormDriver.Messages);
			Assert.Equal("1", FormDriver.Get<TextBox>(form, "textBox11").Text);
		});
	}

	[Fact]
	public void Speech_lines_load_and_one_is_spoken()
	{
		string output = FormDriver.Run(form =>
		{
			FormDriver.Answer(FormDriver.File("Gear down", "Flaps up"));
			FormDriver.Click(form, "button7");
			Assert.Equal("2", FormDriver.Get<TextBox>(form, "textBox6").Text);
			FormDriver.ClickCell(form, "dataGridView19", 1, "dataGridViewButtonColumn7");
		});
		Assert.Contains("at volume 100: Flaps up", output);
	}

	[Fact]
	public void Chosen_voice_speaks_the_next_line()
	{
		string output = FormDriver.Run(form =>
		{
			FormDriver.Click(form, "button8");
			ComboBox voices = FormDriver.Get<ComboBox>(form, "comboBox2");
			Assert.Equal(3, voices.Items.Count);
			Assert.Equal(voices.Items[0], voices.Text);
			voices.SelectedIndex = -1;
			voices.SelectedIndex = 1;
			FormDriver.Answer(FormDriver.File("Gear down"));
			FormDriver.Click(form, "button7");
			FormDriver.ClickCell(form, "dataGridView19", 0, "dataGridViewButtonColumn7");
		});
		Assert.Contains("Speaking with Stand-in Voice B at volume 100: Gear down", output);
	}

	[Fact]
	public void Com_ports_are_listed()
	{
		FormDriver.Run(form =>
		{
			FormDriver.Click(form, "button6");
			ComboBox ports = FormDriver.Get<ComboBox>(form, "comboBox1");
			string[] names = SerialPort.GetPortNames();
			Assert.Equal(names, ports.Items.Cast<string>());
			Assert.Equal(names.FirstOrDefault() ?? "", ports.Text);
		});
	}
}
