using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace CppCLRWinformsProjekt
{
	public partial class Form1 : Form
	{
		private delegate void SafeCallDelegate(string text);

		/// <summary>
		/// Each dispose step sits in its own finally, so a throw from one still lets the remaining
		/// containers be disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						try
						{
							SimRadioStations.Dispose();
						}
						finally
						{
							try
							{
								SimSoundFiles.Dispose();
							}
							finally
							{
								try
								{
									SimEvents.Dispose();
								}
								finally
								{
									try
									{
										SimVoice.Dispose();
									}
									finally
									{
										try
										{
											SimRecSet.Dispose();
										}
										finally
										{
											SimRecs.Dispose();
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// When finalizing, only the base class is released and the managed containers are
				// left alone.
				base.Dispose(false);
			}
		}

		#region EventLoadSave Events
		/// <summary>
		/// Loads an event definition file; each line is either "name" or "name,param", optionally
		/// with ":suffix" on the name.
		/// </summary>
		private void button5_Click(object sender, EventArgs e)
		{
			openFileDialog2.InitialDirectory = Environment.CurrentDirectory;
			openFileDialog2.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			openFileDialog2.FilterIndex = 2;
			openFileDialog2.RestoreDirectory = true;
			if (openFileDialog2.ShowDialog() == DialogResult.OK)
			{
				//We need to do some cleaning here first
				//------------Reset SimEvents
				SimEvents.erase_n(0, SimEvents._Mysize);

				//-----------Clear EventRequests
				SimEventRequest.clear();
				//
				//------------Load File
				string FileName = openFileDialog2.FileName;
				//First some required definitions------------
				string Lights = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Lights.evt")));
				string Aircraft = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Aircraft.evt")));
				string Autopilot = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Autopilot.evt")));
				string Avionics = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Avionics.evt")));
				string Instruments = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Instruments.evt")));
				string Fuel = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Fuel.evt")));
				string Misc = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/Misc.evt")));
				//----------------------------
				string Params = File.ReadAllText(Path.GetFullPath(String.Concat(Environment.CurrentDirectory, "/Data/Events_List/EventParams")));

				// The order of this array fixes the category index j, so 0 is Lights through 6 is
				// Misc, and load_SimEvents relies on that.
				string[] search = { Lights, Aircraft, Autopilot, Avionics, Instruments, Fuel, Misc };
				//----------------------------

				string[] FileLines = File.ReadAllLines(FileName);
				//---------read it line by line and insert into vector---------
				for (int i = 0; i < FileLines.Length; i++)
				{
					char[] chars1 = { ',' };
					string[] splitted = FileLines[i].Split(chars1);

					bool found = false;
					int j = 0; //index where match is found
					for (int n = 0; n < search.Length; n++)
					{
						char[] chars = { ':' };
						string[] tokens = splitted[0].Split(chars);
						// This is a case-insensitive substring search over the whole category
						// file, so a short name can match inside a longer event name. An empty
						// name would match anywhere, so it matches nothing.
						if (tokens[0].Length > 0 && search[n].IndexOf(tokens[0], 0, search[n].Length, StringComparison.OrdinalIgnoreCase) >= 0)
						{
							found = true;
							j = n;
							break;
						}
					}//end for
					//we can have either control by value or no value or control + parameter(value) expected

					if (splitted.Length == 2)
					{
						// Params is searched the same way, so x is the character offset of the
						// first match, not a line number.
						int x = Params.IndexOf(splitted[1], 0, Params.Length, StringComparison.OrdinalIgnoreCase); //look for the string
						//strings start at 0. We need to get rid of 0 position since used otherwise.
						x += 1;

						// A match at offset 0 becomes 1, so x is 0 only when the parameter was not
						// found, and x == 0 rejects the line.
						if ((found == true) && (x != 0))
						{
							// Only lines 0 to 99 are kept; later lines are dropped without any
							// message.
							if (i < 100)
							{
								Console.WriteLine("SIMEVENT : " + splitted[0]);
								SimEventRequest r1 = new SimEventRequest(splitted[0].Trim(), x, i, j);
								SimEvents.insert_n(SimEvents._Mysize, 1, r1);
							}
						}
						else
						{
							// The message reports the zero-based line index, so file line 3 shows
							// as 2.
							MessageBox.Show(String.Concat("Wrong SimEvents: Line ?", i), "Error in SimEvents file", MessageBoxButtons.OK);
						}
					}
					else
						if (splitted.Length < 2)
						{
							// More than two comma-separated fields matches neither branch and the
							// line is skipped without a message.
							if (found == true)
							{
								if (i < 100)
								{
									Console.WriteLine("SIMEVENT : " + splitted[0]);
									SimEventRequest r2 = new SimEventRequest(splitted[0].Trim(), i, j);
									SimEvents.insert_n(SimEvents._Mysize, 1, r2);
								}
							}
							else
							{
								MessageBox.Show(String.Concat("Wrong SimEvents: Line ? ", i), "Error in SimEvent file", MessageBoxButtons.OK);
							}
						}
				}

				// The tables are rebuilt only after the whole file is parsed, so rows list the
				// final vector positions.
				load_SimEvents();

				Console.WriteLine("Simevents size " + Convert.ToString(SimEvents._Mysize));
			}//endopenFileDialog
			// This also runs when the dialog is cancelled and then shows the count left over from
			// the previous load.
			textBox5.Text = Convert.ToString(SimEvents._Mysize);
		}
		#endregion

		#region Listings
		void load_SimVoices()
		{
			dataTable15.Clear();
			for (int n = 0; n < SimVoice._Mysize; n++)
			{
				//create a row
				dataTable15.NewRow();
				object[] row = { n, SimVoice[n].speech };
				this.dataTable15.Rows.Add(row);
			}
		}

		void load_SimRadio()
		{
			dataTable19.Clear();
			for (int n = 0; n < SimRadioStations._Mysize; n++)
			{
				//create a row
				dataTable19.NewRow();
				object[] row = { n, SimRadioStations[n].station, 0, 0 };
				this.dataTable19.Rows.Add(row);
			}
		}

		/// <summary>
		/// Splits the events across seven tables by var_type; any value outside 0 to 6 gets no row.
		/// </summary>
		void load_SimEvents()
		{
			//First we need to clean all possibly preloaded stuff otherwise we keep on appending after each load typically allways in this function
			dataTable5.Clear();
			dataTable10.Clear();
			dataTable6.Clear();
			dataTable11.Clear();
			dataTable13.Clear();
			dataTable12.Clear();
			dataTable14.Clear();

			for (int n = 0; n < SimEvents._Mysize; n++)
			{
				//create a row
				switch (SimEvents[n].var_type)
				{
					case 0:
					{
						dataTable5.NewRow();
						object[] row0 = { n, SimEvents[n].SimEvent };
						this.dataTable5.Rows.Add(row0);
						break;
					}
					case 1:
					{
						dataTable6.NewRow();
						object[] row1 = { n, SimEvents[n].SimEvent };
						this.dataTable6.Rows.Add(row1);
						break;
					}
					case 2:
					{
						dataTable10.NewRow();
						object[] row10 = { n, SimEvents[n].SimEvent };
						this.dataTable10.Rows.Add(row10);
						break;
					}
					case 3:
					{
						dataTable11.NewRow();
						object[] row11 = { n, SimEvents[n].SimEvent };
						this.dataTable11.Rows.Add(row11);
						break;
					}
					case 4:
					{
						dataTable12.NewRow();
						object[] row12 = { n, SimEvents[n].SimEvent };
						this.dataTable12.Rows.Add(row12);
						break;
					}
					case 5:
					{
						dataTable13.NewRow();
						object[] row13 = { n, SimEvents[n].SimEvent };
						this.dataTable13.Rows.Add(row13);
						break;
					}
					case 6:
					{
						dataTable14.NewRow();
						object[] row14 = { n, SimEvents[n].SimEvent };
						this.dataTable14.Rows.Add(row14);
						break;
					}
				}//switch
			}//for

			// This runs last so the parameter table matches the same vector positions that were
			// just listed.
			load_SimEvents_Settable(); //SimRecs_Settable contains the parameter if any requried. So we need to join them on SimVar which provides the link as well as
										//controlling the Value which always something
		}

		void load_SimRecs()
		{
			//First we need to clean all possibly preloaded stuff otherwise we keep on appending after each load typically allways in this function
			dataTable1.Clear();
			dataTable2.Clear();
			dataTable3.Clear();
			dataTable4.Clear();
			dataTable7.Clear();
			dataTable8.Clear();
			dataTable9.Clear();

			if (SimRecs._Mysize > 0)
			{
				for (int n = 0; n < SimRecs._Mysize; n++)
				{
					DataTable t = null;
					// t stays null for var_type outside 0 to 6, and the row add below would then
					// throw.
					switch (SimRecs[n].var_type)
					{
						case 0: t = dataTable1; break;
						case 1: t = dataTable2; break;
						case 2: t = dataTable3; break;
						case 3: t = dataTable4; break;
						case 4: t = dataTable7; break;
						case 5: t = dataTable8; break;
						case 6: t = dataTable9; break;
					}

					//create a row
					t.NewRow();
					// Column 0 holds the vector index, which update_datagrid reads back to find
					// the record.
					object[] row = { n, SimRecs[n].SimVar, SimRecs[n].active, SimRecs[n].get_double() };
					t.Rows.Add(row);
				}
			}
		}

		void load_SimRecs_Settable()
		{
			//First we need to clean all possibly preloaded stuff otherwise we keep on appending after each load typically allways in this function
			dataTable16.Clear();

			if (SimRecSet._Mysize > 0)
			{
				for (int n = 0; n < SimRecSet._Mysize; n++)
				{
					//create a row
					dataTable16.NewRow();
					object[] row = { n, SimRecSet[n].SimVar, 0, 0 };
					this.dataTable16.Rows.Add(row);
				}
			}
		}

		void load_SimEvents_Settable()
		{
			//First we need to clean all possibly preloaded stuff otherwise we keep on appending after each load typically allways in this function
			dataTable17.Clear();
			// This is a byte, so the count wraps after 255 events that take parameters.
			byte num_events_param = 0;
			if (SimEvents._Mysize > 0)
			{
				DataTable t = dataTable17;
				int n;
				for (n = 0; n < SimEvents._Mysize; n++)
				{

					if (SimEvents[n].accepts_params)
					{
						//create a row
						t.NewRow();
						object[] row = { n, SimEvents[n].SimEvent, 0, 0 };
						t.Rows.Add(row);
						num_events_param++;
					}
					else continue;
				}//for
				this.textBox8.Text = Convert.ToString(num_events_param);
			}//if
		}

		void load_SimSounds()
		{
			//First we need to clean all possibly preloaded stuff otherwise we keep on appending after each load typically allways in this function
			dataTable18.Clear();

			if (SimSoundFiles._Mysize > 0)
			{
				DataTable t = dataTable18;
				// This is a byte, so the count shown wraps after 255 sound files.
				byte num_events = 0;
				for (int n = 0; n < SimSoundFiles._Mysize; n++)
				{
					//create a row
					t.NewRow();
					object[] row = { n, SimSoundFiles[n].filename, 0, 0 };
					t.Rows.Add(row);
					num_events++;
				}//for
				this.textBox10.Text = Convert.ToString(num_events);
			}//if
		}

		void update_datagrid()
		{
			//--------------
			//SimRecs
			if (connected)
			{
				textBox2.ForeColor = Color.Green;
				textBox2.Text = "Connected";
			}
			else
			{
				textBox2.ForeColor = Color.Red;
				textBox2.Text = "OFFLINE";
			}

			// Each grid's first id column must hold a SimRecs index; Convert.ToInt16 limits this
			// to 32767.
			for (int n = 0; n < dataGridView1.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView1.Rows[n];
				row.Cells["Value"].Value = SimRecs[Convert.ToInt16(row.Cells["column1DataGridViewTextBoxColumn"].Value)].get_double();
				row.Cells["column3DataGridViewCheckBoxColumn"].Value = SimRecs[Convert.ToInt16(row.Cells["column1DataGridViewTextBoxColumn"].Value)].active;
			}
			//---------------------
			for (int n = 0; n < dataGridView2.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView2.Rows[n];
				row.Cells["Column4"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn1"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn1"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn1"].Value)].active;
			}

			for (int n = 0; n < dataGridView7.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView7.Rows[n];
				row.Cells["dataGridViewTextBoxColumn5"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn3"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn2"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn3"].Value)].active;
			}
			//-------------------
			for (int n = 0; n < dataGridView14.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView14.Rows[n];
				row.Cells["dataGridViewTextBoxColumn23"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn19"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn9"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn19"].Value)].active;
			}
			//-------------------
			for (int n = 0; n < dataGridView16.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView16.Rows[n];
				row.Cells["dataGridViewTextBoxColumn26"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn24"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn11"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn24"].Value)].active;
			}
			//------
			for (int n = 0; n < dataGridView17.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView17.Rows[n];
				row.Cells["dataGridViewTextBoxColumn29"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn27"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn12"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn27"].Value)].active;
			}
			//-----
			for (int n = 0; n < dataGridView18.Rows.Count; n++)
			{
				DataGridViewRow row = dataGridView18.Rows[n];
				row.Cells["dataGridViewTextBoxColumn32"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn30"].Value)].get_double();
				row.Cells["dataGridViewCheckBoxColumn13"].Value = SimRecs[Convert.ToInt16(row.Cells["dataGridViewTextBoxColumn30"].Value)].active;
			}
		}

		void list_com_ports()
		{
			//Get all our COM string into our combobox
			ComPortNames = SerialPort.GetPortNames();
			comboBox1.Items.Clear(); //cleanup prior run

			//This holds for single comports aswell. the below while will just execute once
			if (ComPortNames.Length > 0)
			{
				for (int n = 0; n < ComPortNames.Length; n++)
				{
					comboBox1.Items.Add(ComPortNames[n]);
				}
				//set now latest comport which will be most probably our serial adapter used already for the other device
				comboBox1.Text = ComPortNames[0];
			}
		}
		#endregion

		private void button6_Click(object sender, EventArgs e)
		{
			list_com_ports();
		}

		#region VoiceList
		private void list_voices()
		{
			// VoiceNames must stay in the same order as comboBox2 items, because SelectedIndex is
			// used to index it.
			VoiceNames = SimSpeak.get_voices();
			Console.WriteLine("NumVoices " + VoiceNames.Count);

			comboBox2.Items.Clear();
			if (VoiceNames.Count > 0)
			{
				for (int n = 0; n < VoiceNames.Count; n++)
				{
					comboBox2.Items.Add(VoiceNames[n].VoiceInfo.Name);
				}
				comboBox2.Text = VoiceNames[0].VoiceInfo.Name;
			}
		}
		#endregion

		#region Background tasks for firing SimVoice, SimEvents and SimVar

		/// <summary>
		/// Runs on a worker thread; speak() is called from that thread, not from the UI thread.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			ArgumentType args = (ArgumentType)e.Argument;
			this.SimVoice[args.id].speak();
		}

		private void backgroundWorker4_DoWork(object sender, DoWorkEventArgs e)
		{
			ArgumentType args = (ArgumentType)e.Argument;
			this.SimVoice[args.id].speak();
		}

		private unsafe void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
		{
			ArgumentType2 args = (ArgumentType2)e.Argument;
			this.SimRecSet[args.id].fire(args.handle, (byte)args.size);
		}

		private unsafe void backgroundWorker3_DoWork(object sender, DoWorkEventArgs e)
		{
			ArgumentType2 args = (ArgumentType2)e.Argument;
			// A null handle means the event takes no parameter, so it is fired with 0.
			if (args.handle != null)
				this.SimEvents[args.id].fire(args.handle, (byte)args.size);
			else
			{
				this.SimEvents[args.id].fire(0f);
			}
		}
		#endregion

		private void button8_Click(object sender, EventArgs e)
		{
			list_voices();
		}

		private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A cleared selection raises this with SelectedIndex -1, and no voice is changed then.
			if (comboBox2.SelectedIndex < 0) return;
			SimSpeak.change_voice(VoiceNames[comboBox2.SelectedIndex].VoiceInfo.Name);
			Console.WriteLine("CHANGING VOICE");
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void label6_Click(object sender, EventArgs e)
		{
		}

		private void label5_Click(object sender, EventArgs e)
		{
		}

		private void folderBrowserDialog1_HelpRequest(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Each tick moves to the next station and wraps to 0 after the last one.
		/// </summary>
		private void timer3_Tick(object sender, EventArgs e)
		{ // used for scanning the stations
			if (SimRadio_Scanning == true)
			{
				if (SimRadio_Current < this.SimRadioStations._Mysize - 1)
				{
					SimRadio_Current++;
					Console.WriteLine("Scanning Stations-> " + this.SimRadioStations[SimRadio_Current].station);
				}
				else SimRadio_Current = 0;

				// This guards the empty list, where the index stays 0 but there is no station to
				// play.
				if (SimRadio_Current < this.SimRadioStations._Mysize)
				{
					this.SimRadioStations[SimRadio_Current].Play();
					Console.WriteLine("Scan is playing --> " + Convert.ToString(SimRadio_Current));
				}

			}
		}//end
	}
}
