/*
 * Tests loading SimEvents from a file and firing them, with one event name per line and an
 * optional second field naming how its parameter is encoded. Loading sorts events into category
 * grids and also lists the ones with a parameter in the parameter grid. Firing writes a line that
 * the test finds in the captured console output.
 */
using System.Windows.Forms;
using CppCLRWinformsProjekt;
using Xunit;

public class SimEventTests
{
	private static readonly string[] file =
	{
		"LANDING_LIGHTS_TOGGLE",
		"PARKING_BRAKES",
		"AP_MASTER",
		"COM_RADIO_SET,BCD16",
		"AP_ALT_VAR_SET_ENGLISH,NUMBER",
		"XPNDR_SET",
		"KOHLSMAN_INC",
		"FUEL_PUMP",
		"PAUSE_TOGGLE",
	};

	private static void Load(Form1 form, params string[] lines)
	{
		FormDriver.Answer(FormDriver.File(lines));
		FormDriver.Click(form, "button5");
	}

	[Fact]
	public void Loading_fills_category_grids_and_counts()
	{
		FormDriver.Run(form =>
		{
			Load(form, file);
			string[] grids = { "dataGridView8", "dataGridView9", "dataGridView10", "dataGridView11", "dataGridView12", "dataGridView13", "dataGridView15", "dataGridView21" };
			// The first seven counts sum to 9, one row per line, and the parameter grid gets the
			// two lines with a second field, matching the totals in textBox5 and textBox8.
			int[] rows = { 1, 1, 2, 2, 1, 1, 1, 2 };
			for (int i = 0; i < grids.Length; i++)
				Assert.Equal(rows[i], FormDriver.Get<DataGridView>(form, grids[i]).Rows.Count);
			Assert.Equal("9", FormDriver.Get<TextBox>(form, "textBox5").Text);
			Assert.Equal("2", FormDriver.Get<TextBox>(form, "textBox8").Text);
		});
	}

	[Fact]
	public void Unknown_name_or_param_is_reported()
	{
		FormDriver.Run(form =>
		{
			Load(form, "COM_RADIO_SET,FURLONGS", "NO_SUCH_EVENT", "PAUSE_TOGGLE");
			Assert.Equal(new[] { "Wrong SimEvents: Line ?0", "Wrong SimEvents: Line ? 1" }, FormDriver.Messages);
			Assert.Equal("1", FormDriver.Get<TextBox>(form, "textBox5").Text);
		});
	}

	[Fact]
	public void Fire_button_transmits_the_event()
	{
		string output = FormDriver.Run(form =>
		{
			Load(form, file);
			FormDriver.ClickCell(form, "dataGridView9", 0, "dataGridViewButtonColumn1");
		});
		// An event without a parameter is sent with data 0.
		Assert.Contains("Simulator received event PARKING_BRAKES with data 0", output);
	}

	[Fact]
	public void Parameter_is_sent_as_bcd_or_as_typed()
	{
		string output = FormDriver.Run(form =>
		{
			Load(form, file);
			DataGridView grid = FormDriver.Get<DataGridView>(form, "dataGridView21");
			grid.Rows[0].Cells["SimeventSetParam"].Value = "118.05";
			FormDriver.ClickCell(form, "dataGridView21", 0, "SimEventSetFire");
			grid.Rows[1].Cells["SimeventSetParam"].Value = "1500";
			FormDriver.ClickCell(form, "dataGridView21", 1, "SimEventSetFire");
		});
		// BCD16 sends 118.05 packed as BCD, 0x11805, which is 71685; NUMBER sends 1500 unchanged.
		Assert.Contains("Simulator received event COM_RADIO_SET with data 71685", output);
		Assert.Contains("Simulator received event AP_ALT_VAR_SET_ENGLISH with data 1500", output);
	}

	[Fact]
	public void Dec2bcd_packs_integer_and_two_rounded_fraction_digits()
	{
		SimEventRequest request = new SimEventRequest();
		Assert.Equal(0x12250, request.dec2bcd(122.5f));
		// A single fraction digit is padded to two: 122.1 gives 0x12210, not 0x1221.
		Assert.Equal(0x12210, request.dec2bcd(122.1f));
		Assert.Equal(0x11805, request.dec2bcd(118.05f));
		Assert.Equal(0x7700, request.dec2bcd(7700f));
	}
}
