/*
 * Event handlers for a WinForms window that drives SimConnect, the flight-simulator client API,
 * and loads variable, sound, radio and speech lists from files. Clicks on grid button columns call
 * fire, Play or speak on the collection entry whose position is stored in the row's ID cell, and
 * checkbox columns switch a SimRecs entry's active flag. Loading a variable file first tears down
 * both subscriptions, then rebuilds SimRecs and SimRecSet and registers the settable definitions.
 * Button3 later rebuilds both subscriptions in clear-then-register order: active SimRecs become
 * float64 definitions requested every frame, and SimRecSet entries become float32 definitions
 * offset by 50.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CppCLRWinformsProjekt {

  public partial class Form1 : System.Windows.Forms.Form
  {
	  /// <summary>
	  /// Only stops the polling timer; the SimConnect subscriptions and grid contents stay as they
	  /// are.
	  /// </summary>
	  private void button1_Click(object sender, EventArgs e) {
		  timer1.Enabled = false;
	  }


	  /// <summary>
	  /// Each tick refreshes the grids, and it runs only while timer1 is enabled by button2.
	  /// </summary>
	  private void timer1_Tick_1(object sender, EventArgs e) {
		  update_datagrid();
	  }



	  private void button2_Click(object sender, EventArgs e) {
		  timer1.Enabled = true;
	  }

		 /// <summary>
		 /// The status box reflects connected only at load time; nothing in these handlers changes
		 /// it later.
		 /// </summary>
		 private void Form1_Load(object sender, EventArgs e) {
			 if (connected)
			 {
				 textBox2.ForeColor = System.Drawing.Color.Green;
				 textBox2.Text = "CONNECTED";

			 }
			 else
			 {
				 textBox2.ForeColor = System.Drawing.Color.Red;
				 textBox2.Text = "OFFLINE";
			 }
			 // The subscription status starts at IDLE and turns green only after a successful
			 // resubGet in update_SimVarGetsubscription.
			 textBox3.ForeColor = System.Drawing.Color.Red;
			 textBox3.Text = "IDLE";
			 textBox9.ForeColor = System.Drawing.Color.Blue;
			 textBox9.Text = "0.81";

			 // Grid polling stays off until button2 is pressed, while timer3 starts with the form.
			 timer1.Enabled = false;
			 timer3.Enabled = true;
		 }

		 /// <summary>
		 /// RowIndex &gt;= 0 skips clicks on the header row. The hidden ID cell holds the entry's
		 /// position in SimVoice, so the grid must be loaded from that collection in order.
		 /// </summary>
		 private void dataGridView19_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView19.Columns["dataGridViewButtonColumn7"].Index && e.RowIndex >= 0)
			 {
				 Console.WriteLine("Speaking ");
				 SimVoice[Convert.ToInt16(dataGridView19.CurrentRow.Cells["dataGridViewTextBoxColumn33"].Value)].speak();
			 }
		 }
		 private void dataGridView23_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView23.Columns["dataGridViewButtonColumn9"].Index && e.RowIndex >= 0)
			 {
				 Console.WriteLine("Tuning Station ");
				 SimRadioStations[Convert.ToInt16(dataGridView23.CurrentRow.Cells["dataGridViewTextBoxColumn41"].Value)].Play();
			 }
		 }

		 /// <summary>
		 /// The same pattern repeats for each SimEvents grid: the event is picked by the position
		 /// stored in the row's ID cell, and fire is called without a parameter. The clicked row
		 /// becomes CurrentRow, so the ID is read from the row that was clicked.
		 /// </summary>
		 private void dataGridView8_CellContentClick_1(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView8.Columns["dataGridViewTextBoxColumn8"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView8.CurrentRow.Cells["dataGridViewTextBoxColumn6"].Value)].fire();
			 }
		 }
		 private void dataGridView9_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView9.Columns["dataGridViewButtonColumn1"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView9.CurrentRow.Cells["dataGridViewTextBoxColumn9"].Value)].fire();
			 }
		 }
		 private void dataGridView10_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView10.Columns["dataGridViewButtonColumn2"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView10.CurrentRow.Cells["dataGridViewTextBoxColumn11"].Value)].fire();
			 }
		 }
		 private void dataGridView11_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView11.Columns["dataGridViewButtonColumn3"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView11.CurrentRow.Cells["dataGridViewTextBoxColumn13"].Value)].fire();
			 }
		 }
		 private void dataGridView12_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView12.Columns["dataGridViewButtonColumn4"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView12.CurrentRow.Cells["dataGridViewTextBoxColumn15"].Value)].fire();
			 }
		 }
		 private void dataGridView13_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView13.Columns["dataGridViewButtonColumn5"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView13.CurrentRow.Cells["dataGridViewTextBoxColumn17"].Value)].fire();
			 }
		 }
		 private void dataGridView15_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView15.Columns["dataGridViewButtonColumn6"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView15.CurrentRow.Cells["dataGridViewTextBoxColumn21"].Value)].fire();
			 }
		 }

		 private void dataGridView21_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView21.Columns["SimEventSetFire"].Index && e.RowIndex >= 0)
			 {
				 SimEvents[Convert.ToInt16(dataGridView21.CurrentRow.Cells["dataGridViewTextBoxColumn37"].Value)].fire((float)Convert.ToDouble(dataGridView21.CurrentRow.Cells["SimeventSetParam"].Value));
			 }
		 }

		 private void dataGridView22_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView22.Columns["dataGridViewButtonColumn8"].Index && e.RowIndex >= 0)
			 {
				 // Plays the sound at the position stored in the ID cell; button9 rebuilds
				 // SimSoundFiles, so this position is valid only for the currently bound list.
				 SimSoundFiles[Convert.ToInt16(dataGridView22.CurrentRow.Cells["dataGridViewTextBoxColumn39"].Value)].Play();
			 }
		 }

		 // SimRecs table

		 private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 // The checkbox is toggled in code, not left to the grid's own edit commit, so the
			 // record sees the new state at once.
			 if (e.ColumnIndex == dataGridView1.Columns["column3DataGridViewCheckBoxColumn"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView1.CurrentCell;
				 // A null cell counts as unchecked, so the first click on a fresh row sets it to
				 // true.
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 // The new checkbox value is copied into the record's active flag, which decides
				 // whether resubGet registers it. The change does not affect the live subscription
				 // until button3 resubscribes.
				 SimRecs[Convert.ToInt16(dataGridView1.CurrentRow.Cells["column1DataGridViewTextBoxColumn"].Value)].active = Convert.ToBoolean(dataGridView1.CurrentRow.Cells["column3DataGridViewCheckBoxColumn"].Value);
				 // Redraws the cell being edited so it shows the value set in code.
				 dataGridView1.RefreshEdit();
			 }
		 }

		 private void dataGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView2.Columns["dataGridViewCheckBoxColumn1"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView2.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView2.CurrentRow.Cells["dataGridViewTextBoxColumn1"].Value)].active = Convert.ToBoolean(dataGridView2.CurrentRow.Cells["dataGridViewCheckBoxColumn1"].Value);
				 dataGridView2.RefreshEdit();
			 }

		 }
		 /// <summary>
		 /// Same checkbox-to-active handling as the first SimRecs grid, repeated for each SimRecs
		 /// grid view.
		 /// </summary>
		 private void dataGridView7_CellContentClick_1(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView7.Columns["dataGridViewCheckBoxColumn2"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView7.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView7.CurrentRow.Cells["dataGridViewTextBoxColumn3"].Value)].active = Convert.ToBoolean(dataGridView7.CurrentRow.Cells["dataGridViewCheckBoxColumn2"].Value);
				 dataGridView7.RefreshEdit();
			 }

		 }
		 private void dataGridView14_CellContentClick_1(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView14.Columns["dataGridViewCheckBoxColumn9"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView14.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView14.CurrentRow.Cells["dataGridViewTextBoxColumn19"].Value)].active = Convert.ToBoolean(dataGridView14.CurrentRow.Cells["dataGridViewCheckBoxColumn9"].Value);
				 dataGridView14.RefreshEdit();
			 }

		 }
		 private void dataGridView16_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView16.Columns["dataGridViewCheckBoxColumn11"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView16.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView16.CurrentRow.Cells["dataGridViewTextBoxColumn24"].Value)].active = Convert.ToBoolean(dataGridView16.CurrentRow.Cells["dataGridViewCheckBoxColumn11"].Value);
				 dataGridView16.RefreshEdit();
			 }

		 }
		 private void dataGridView17_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView17.Columns["dataGridViewCheckBoxColumn12"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView17.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView17.CurrentRow.Cells["dataGridViewTextBoxColumn27"].Value)].active = Convert.ToBoolean(dataGridView17.CurrentRow.Cells["dataGridViewCheckBoxColumn12"].Value);
				 dataGridView17.RefreshEdit();
			 }

		 }
		 private void dataGridView18_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView18.Columns["dataGridViewCheckBoxColumn13"].Index && e.RowIndex >= 0)
			 {
				 DataGridViewCheckBoxCell checkCell =
					 (DataGridViewCheckBoxCell)dataGridView18.CurrentCell;
				 checkCell.Value = !(checkCell.Value != null && (bool)checkCell.Value);

				 SimRecs[Convert.ToInt16(dataGridView18.CurrentRow.Cells["dataGridViewTextBoxColumn30"].Value)].active = Convert.ToBoolean(dataGridView18.CurrentRow.Cells["dataGridViewCheckBoxColumn13"].Value);
				 dataGridView18.RefreshEdit();
			 }

		 }

		 private void dataGridView20_CellContentClick_1(object sender, DataGridViewCellEventArgs e) {
			 if (e.ColumnIndex == dataGridView20.Columns["SimVarSetFire"].Index && e.RowIndex >= 0)
			 {
				 Console.WriteLine("Firing SimVarSet");
				 // SimRecSet is indexed by the ID cell, and the parameter is narrowed from double
				 // to float to match fire's argument.
				 SimRecSet[Convert.ToInt16(dataGridView20.CurrentRow.Cells["dataGridViewTextBoxColumn35"].Value)].fire((float)Convert.ToDouble(dataGridView20.CurrentRow.Cells["SimVarsetParam"].Value));
			 }
		 }

		 /// <summary>
		 /// Registers one float64 definition for every active record and starts the periodic
		 /// request. The records' buffer slots are numbered densely in order: with five records
		 /// where entries 1 and 3 are active, entry 1 gets slot 0, entry 3 gets slot 1, and the
		 /// method returns 2.
		 /// </summary>
		 private unsafe short resubGet() {
			 int i;

			 int datasetcount = 0;
			 if (SimRecs._Mysize == 0)
				 return 0; //jos ei tietueita, niin palauttaa nollan.
			 // Inactive records are skipped entirely, so they get no buffer slot and no
			 // definition.
			 for (i = 0; i < SimRecs._Mysize; i++)
			 {

				 if (SimRecs[i].active)
				 {

					 // reset and set_data_buffer are called before registration so each active
					 // record is bound to its slot number before any data arrives.
					 SimRecs[i].reset();
					 SimRecs[i].set_data_buffer(datasetcount);
					 datasetcount++;
					 // Both strings are copied to unmanaged ANSI memory for the native call and
					 // freed right after it, so no native memory is kept past the call.
					 IntPtr ptrNativeString2 = Marshal.StringToHGlobalAnsi(SimRecs[i].SimUnit);     // .Net string to a 'C' style string
					 IntPtr ptrNativeString = Marshal.StringToHGlobalAnsi(SimRecs[i].SimVar);     // .Net string to a 'C' style string

					 Module1.SimConnect_AddToDataDefinition(Module1.hSimConnect, (uint)SimRecs[i].DefinitionId, (sbyte*)ptrNativeString.ToPointer(), (sbyte*)ptrNativeString2.ToPointer(), SIMCONNECT_DATATYPE.SIMCONNECT_DATATYPE_FLOAT64, 0f, uint.MaxValue);
					 Marshal.FreeHGlobal(ptrNativeString);
					 Marshal.FreeHGlobal(ptrNativeString2);

					 Console.WriteLine("ADDED DATA DEFINITION: " + SimRecs[i].SimVar);
				 }
			 }


			 // One request with ID 0 on the user object covers definition 0 and updates every
			 // simulation frame; flag 1 asks only for changed data. A result other than S_OK
			 // from SimConnect makes the whole method report 0.
			 return Module1.SimConnect_RequestDataOnSimObject(Module1.hSimConnect, 0u, 0u, Module1.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SIMCONNECT_PERIOD_SIM_FRAME, 1u, 0u, 0u, 0u) == Module1.S_OK ? (short)datasetcount : (short)0;
		 }

		 /// <summary>
		 /// Stops request 0 by setting its period to NEVER, then clears definition 0. The request
		 /// is stopped before its definition is removed.
		 /// </summary>
		 private unsafe void clearsubGet()
		 {
			 Module1.SimConnect_RequestDataOnSimObject(Module1.hSimConnect, 0u, 0u, Module1.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SIMCONNECT_PERIOD_NEVER, 1u, 0u, 0u, 0u);
			 Module1.SimConnect_ClearDataDefinition(Module1.hSimConnect, 0u);
		 }

		 /// <summary>
		 /// Registers every SimRecSet entry, with no active filter, as a float32 definition at
		 /// DefinitionId + 50, so settable IDs are kept apart from the read definitions.
		 /// </summary>
		 private unsafe short resubSet() {
			 int i;
			 bool success = true;
			 if (SimRecSet._Mysize == 0)
				 return 0; //jos ei tietueita, niin palauttaa nollan.
			 for (i = 0; i < SimRecSet._Mysize; i++) {
				 // The loop does not stop at a failure, so every entry is attempted and its native
				 // strings are freed.
				 IntPtr ptrNativeString2 = Marshal.StringToHGlobalAnsi(SimRecSet[i].SimUnit);     // .Net string to a 'C' style string
				 IntPtr ptrNativeString = Marshal.StringToHGlobalAnsi(SimRecSet[i].SimVar);     // .Net string to a 'C' style string

				 // SimConnect returns E_FAIL when it rejects the definition.
				 if(Module1.SimConnect_AddToDataDefinition(Module1.hSimConnect, (uint)(SimRecSet[i].DefinitionId + 50), (sbyte*)ptrNativeString.ToPointer(), (sbyte*)ptrNativeString2.ToPointer(), SIMCONNECT_DATATYPE.SIMCONNECT_DATATYPE_FLOAT32, 0f, uint.MaxValue) == Module1.E_FAIL)
				 {
					 //SimConnect did not accept the id
					 success = false;
					 Console.WriteLine("SimVarSet FAILED a subscription");

					 Console.WriteLine("FAILED at id: " + Convert.ToString(SimRecSet[i].DefinitionId) +" -> "+ SimRecSet[i].SimVar );

				 } else
				 {
					 Console.WriteLine("SimVarSet SUCCEEDED in subscription");

					 Console.WriteLine("SUCCEEDED at id: " + Convert.ToString(SimRecSet[i].DefinitionId) + " -> " + SimRecSet[i].SimVar);
				 }
				 Marshal.FreeHGlobal(ptrNativeString);
				 Marshal.FreeHGlobal(ptrNativeString2);
			 }
			 // Success is all-or-nothing: with three entries of which one is rejected, the method
			 // returns 0, and if all three succeed it returns 3.
			 if (!success) return 0;
			return (short)SimRecSet._Mysize;
		 }

		 /// <summary>
		 /// Clears the definitions that resubSet registered, DefinitionId + 50 for each entry. It
		 /// has to run before SimRecSet is emptied, because the entries it reads decide which IDs
		 /// get cleared.
		 /// </summary>
		 private unsafe void clearsubSet()
		 {
			 int i;
			 Console.WriteLine("SIMRECSET size "+ Convert.ToString(SimRecSet._Mysize));
			 if(SimRecSet._Mysize != 0) for (i = 0; i < SimRecSet._Mysize; i++)
				 {

				// Mirrors resubSet's offset, so each entry clears exactly the ID it was registered
				// under.
				Module1.SimConnect_ClearDataDefinition(Module1.hSimConnect, (uint)(SimRecSet[i].DefinitionId + 50));
				 }
		 }
		 /// <summary>
		 /// Rebuilds both subscriptions, but only while connected.
		 /// </summary>
		 private void button3_Click(object sender, EventArgs e) {
			 if (connected)
			 {
				 update_SimVarGetsubscription();
				 update_SimVarSetsubscription();
			 }
		 }

		 private void update_SimVarGetsubscription()
		 {
			 if (connected && SimRecs._Mysize != 0)
			 {
				// The old request and definition 0 are removed before re-adding, so definitions
				// from a previous list do not pile up.
				clearsubGet();
				 //update dataset definitions
				 int resubresult = resubGet();


				 // A zero result, from no active records or a failed request, leaves the status
				 // and counter boxes as they were.
				 if (resubresult != 0)
				 {


					 textBox3.ForeColor = System.Drawing.Color.Green;
					 textBox3.Text = "SUBSCRIBED";
					 resubscribe = 0;
					 // Shows registered against total, for example "2/5" when two of five records
					 // are active.
					 textBox1.Text = Convert.ToString(resubresult) + "/" + Convert.ToString(SimRecs._Mysize);
				 }

			 }

		 }

		 /// <summary>
		 /// Unlike the get path, this method does not test connected itself.
		 /// </summary>
		 private void update_SimVarSetsubscription()
		 {
			 if (SimRecSet._Mysize != 0)
			 {
				// clearsubSet must run while SimRecSet still holds the same entries that were
				// registered, since their IDs decide what gets cleared.
				clearsubSet();

				//update dataset definitions
				int resubresult = resubSet();

				if (resubresult != 0)
				{
					textBox7.Text = Convert.ToString(resubresult) +"/" + Convert.ToString(SimRecSet._Mysize);
					}
			 }

		 }

		  public void UpdateTextBox(string text)
		  {
			  // Calls from a non-UI thread are re-sent to the UI thread through a synchronous
			  // Invoke with the same text; on the UI thread the box is set directly.
			  if (this.InvokeRequired)
			  {
				  SafeCallDelegate d = new SafeCallDelegate(UpdateTextBox);
				  object[] args1 = { text };
				  this.Invoke(d, args1);
			  }
			  else
			  {
				  textBox4.Text = text;
			  }
		  }

		  /// <summary>
		  /// Loads a comma-separated variable file. Each line has the form name[:suffix],unit or
		  /// name,unit,extra. The name is checked against the category lists and the unit against
		  /// the unit list.
		  /// </summary>
		  private void button4_Click(object sender, EventArgs e) {
			  openFileDialog1.InitialDirectory = Environment.CurrentDirectory;

			  openFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			  openFileDialog1.FilterIndex = 2;
			  openFileDialog1.RestoreDirectory = true;
			  if(openFileDialog1.ShowDialog() == DialogResult.OK)
			  {
				// Subscriptions are torn down before the collections are emptied, because
				// clearsubSet reads SimRecSet to find the IDs to clear.
				clearsubGet();
				SimRecs.erase_n(0, SimRecs._Mysize);
				SimConnectVars.clear();
				startup = 1;
				clearsubSet();
				SimRecSet.erase_n(0, SimRecSet._Mysize);
				SimVarSet.clear();
				string file_name = openFileDialog1.FileName;

				string search_text_Lights = "";
				{
					// All eight reference files are read whole from Data/Variable_List under the
					// working directory. FileMode.Open throws if any of them is missing, and that
					// aborts the load after the old lists were already cleared.
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Lights.var"),
					FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);
						search_text_Lights = search_text_Lights + SRDT.ReadToEnd();
						SRDT.Close();
				}

				string search_text_Aircraft = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Aircraft.var"), FileMode.Open, FileAccess.Read),
					System.Text.Encoding.UTF8);
						search_text_Aircraft = search_text_Aircraft + SRDT.ReadToEnd();
						SRDT.Close();
				}

				string search_text_Autopilot = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Autopilot.var"),
					FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);
					search_text_Autopilot = search_text_Autopilot + SRDT.ReadToEnd();
					SRDT.Close();
				}

				string search_text_Avionics = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Avionics.var"), FileMode.Open, FileAccess.Read),
					System.Text.Encoding.UTF8);
					search_text_Avionics = search_text_Avionics + SRDT.ReadToEnd();
					SRDT.Close();
				}

				string search_text_Instruments = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Instruments.var"),
					FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);
						search_text_Instruments = search_text_Instruments + SRDT.ReadToEnd();
						SRDT.Close();
				}

				string search_text_Fuel = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Fuel.var"),
					FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);
						search_text_Fuel = search_text_Fuel + SRDT.ReadToEnd();
						SRDT.Close();
				}

				string search_text_Misc = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/Misc.var"),
					FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);
						search_text_Misc = search_text_Misc + SRDT.ReadToEnd();
						SRDT.Close();
				}

				//set allowable units
				string search_text_Units = "";
				{
					StreamReader SRDT = new StreamReader(new FileStream(Path.GetFullPath(Environment.CurrentDirectory + "/Data/Variable_List/VariableUnits"),
					FileMode.Open,FileAccess.Read), System.Text.Encoding.UTF8);
						search_text_Units = search_text_Units + SRDT.ReadToEnd();
						SRDT.Close();
				}


				// The order here fixes the category index given to SIMSTATE: 0 is Lights, 1
				// Aircraft, 2 Autopilot, 3 Avionics, 4 Instruments, 5 Fuel and 6 Misc.
				string[] All_These_Vars = {search_text_Lights, search_text_Aircraft,search_text_Autopilot,
					search_text_Avionics, search_text_Instruments, search_text_Fuel,search_text_Misc};

				string[] lines = File.ReadAllLines(file_name);

				int i;
				for (i = 0; i < lines.Length; i++)
				{

					string[] splitted = lines[i].Split(new char[] { ',' });

							//splitted[0] sisältää SIMVAR
							//tarkistaa onko tuo splittauksesta ensimäinen osio sama kuin joku näistä tiedostoista.
							bool signal_Found = false;
							int j ;
							int SIMSTATE = -1;

							for (j = 0; j < All_These_Vars.Length; j ++)
							{
								// The text before any colon is searched case-insensitively as a
								// substring of each whole category file. For example, "LIGHT
								// NAV:1,Bool" looks for "LIGHT NAV", and the first file that
								// contains it wins.
								if (All_These_Vars[j].IndexOf(splitted[0].Split(new char[] { ':' })[0], 0, All_These_Vars[j].Length, StringComparison.OrdinalIgnoreCase) >= 0)
								{
									signal_Found = true;



									SIMSTATE = j;
									break;
								}


							}
							// Only lines with at least two fields are validated. A one-field line
							// shows the "too few items" message and is skipped.
							if (splitted.Length >= 2)
							{
								// The unit check uses splitted[1] untrimmed, so surrounding spaces
								// must also appear in the unit list, while the stored unit is
								// trimmed.
								if (signal_Found && search_text_Units.IndexOf(splitted[1], 0, search_text_Units.Length, StringComparison.OrdinalIgnoreCase) != -1)
								{
									// Lines at index 100 and beyond are still validated and can
									// raise messages, but they are never stored.
									if (i < 100)
									{
										Console.WriteLine("SIMVAR : " + splitted[0]);
										SimConnectVars SimVar = new SimConnectVars(splitted[0].Trim(),splitted[1].Trim(), SIMSTATE);


										//SimRecs pushback signal of type SimConnectVars;
										SimRecs.insert_n(SimRecs._Mysize, 1, SimVar);
									}



								}
								else
								{
									MessageBox.Show("Wrong SimVar: Line ?" + i, "Error in SimVars file");
									// A line that is not read is not set either.
									continue;

								}
								// Exactly three fields also make the variable settable, and its ID
								// is the file line index i. Lines with four or more fields are
								// kept only as read variables.
								if (splitted.Length == 3)
								{
									if (i < 100) {
										Console.WriteLine("SIMVARSET : " + splitted[0]);
										SimVarSet var_to_set = new SimVarSet(i, splitted[0].Trim(), splitted[1].Trim());

										//settable simvars
										SimRecSet.insert_n(SimRecSet._Mysize, 1, var_to_set);
									}

								}

							}
						else
						{

							MessageBox.Show("Too few items in a line: " + i + " " + splitted[0],"Error in SimVar file");

						}

				}



				// The read grid is bound first, then the settable definitions are registered at
				// once, while the read subscription waits for button3; that is why the counter
				// shows "0/N".
				load_SimRecs();

					Console.WriteLine("SimVars size " + Convert.ToString(SimRecs._Mysize));

					update_SimVarSetsubscription();
					load_SimRecs_Settable();
							textBox1.Text = "0/" + Convert.ToString(SimRecs._Mysize);
							textBox7.Text = Convert.ToString(SimRecSet._Mysize);

			  }


		  }

		  // SOUND TABLE
		  private void button9_Click(object sender, EventArgs e) {
			  folderBrowserDialog1.SelectedPath = Environment.CurrentDirectory;
			  // A cancelled dialog or blank path keeps the current sound list. Only .mp3 files
			  // directly in the chosen folder are taken, in the order GetFiles returns them.
			  if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog1.SelectedPath))
			  {
				  SimSoundFiles.erase_n(0, SimSoundFiles._Mysize);
				  SimSound.clear();

				  string[] files = Directory.GetFiles(folderBrowserDialog1.SelectedPath, "*.mp3");
				  int i;
				  for (i = 0; i < files.Length; i++)
				  {

					  SimSound our_sound = new SimSound(files[i]);


					  SimSoundFiles.insert_n(SimSoundFiles._Mysize, 1, our_sound);



				  }
			  }
			  // The sound grid is rebound even when the dialog was cancelled, so it shows whatever
			  // list is current.
			  load_SimSounds();
		  }


		  // RECIEVE RADIOSTATIONS
		  private void button11_Click(object sender, EventArgs e) {
			  openFileDialog3.InitialDirectory = Environment.CurrentDirectory;

			  openFileDialog3.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			  openFileDialog3.FilterIndex = 2;
			  openFileDialog3.RestoreDirectory = true;
			  if (openFileDialog3.ShowDialog() == DialogResult.OK)
			  {
				 // The radio list is cleared only after a file is chosen; cancelling keeps the old
				 // stations.
				 SimRadioStations.erase_n(0, SimRadioStations._Mysize);
			  SimRadio.clear();
				  string file_name = openFileDialog3.FileName;
				  string[] lines = File.ReadAllLines(file_name);
				  int i;
				  for (i = 0; i < lines.Length; i++)
				  {

						  string[] splitted = lines[i].Split(new char[] { ',' });
						  int size = splitted.Length;

						  // Exactly two fields make a station. Lines with more fields are dropped
						  // without a message, and only fewer than two raises one.
						  if (size == 2)
						  {



							  // As with variables, only the first 100 lines can add entries.
							  if (i < 100) {
								  Console.WriteLine("SIMRADIO : " + splitted[0]);
								  SimRadio our_station = new SimRadio(splitted[0].Trim(), splitted[1].Trim());

								  SimRadioStations.insert_n(SimRadioStations._Mysize, 1, our_station);
							  }



					  }
						  else if(size < 2)
						  {
							  MessageBox.Show("Too few arguments in line ? "+ i, "Error in SimRadio file");
						  }



				  }
			  }

				  // Rebinding and the count update run even when the dialog was cancelled.
				  load_SimRadio();


						  Console.WriteLine("SimRadio size " + Convert.ToString(SimRadioStations._Mysize));


						  textBox11.Text = Convert.ToString(SimRadioStations._Mysize);



		  }


		  // SIMSPEAK (SPEECH OUT) RECIEVE
		  private void button7_Click(object sender, EventArgs e) {
			  openFileDialog3.InitialDirectory = Environment.CurrentDirectory;

			  openFileDialog3.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			  openFileDialog3.FilterIndex = 2;
			  openFileDialog3.RestoreDirectory = true;
			  if (openFileDialog3.ShowDialog() == DialogResult.OK)
			  {
				  SimVoice.erase_n(0, SimVoice._Mysize);
				  SimSpeak.clear();
				  string file_name = openFileDialog3.FileName;
				  string[] lines = File.ReadAllLines(file_name);
				  int i;
				  for (i = 0; i < lines.Length; i++)
				  {
					  // Each of the first 50 lines becomes one speech entry as a whole, commas
					  // included. Later lines are ignored without a message.
					  if (i < 50) {
						  SimSpeak our_speaker = new SimSpeak(lines[i]);
						  SimVoice.insert_n(SimVoice._Mysize, 1, our_speaker);
						  Console.WriteLine("SimVoice : " + lines[i]);
					  }
				  }

				  load_SimVoices();
				  Console.WriteLine("SimVoice size " + Convert.ToString(SimVoice._Mysize));
			  }
						  // The count box is updated on cancel too, then showing the unchanged
						  // list size.
						  textBox6.Text = Convert.ToString(SimVoice._Mysize);



		  }
	}
}
