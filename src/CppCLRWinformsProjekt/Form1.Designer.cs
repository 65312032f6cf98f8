using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Speech.Synthesis;
using System.Windows.Forms;

namespace CppCLRWinformsProjekt
{
	public partial class Form1
	{
		private IContainer components;
		private Button button1, button2, button3, button4, button5, button6, button7, button8, button9, button11;
		private TextBox textBox1, textBox2, textBox3, textBox4, textBox5, textBox6, textBox7, textBox8, textBox9, textBox10, textBox11;
		private ComboBox comboBox1, comboBox2;
		private Label label5, label6;
		private OpenFileDialog openFileDialog1, openFileDialog2, openFileDialog3;
		private FolderBrowserDialog folderBrowserDialog1;
		private Timer timer1, timer2, timer3;
		private BackgroundWorker backgroundWorker1, backgroundWorker2, backgroundWorker3, backgroundWorker4;
		private DataTable dataTable1, dataTable2, dataTable3, dataTable4, dataTable5, dataTable6, dataTable7, dataTable8, dataTable9, dataTable10,
			dataTable11, dataTable12, dataTable13, dataTable14, dataTable15, dataTable16, dataTable17, dataTable18, dataTable19;
		private DataGridView dataGridView1, dataGridView2, dataGridView7, dataGridView8, dataGridView9, dataGridView10, dataGridView11, dataGridView12,
			dataGridView13, dataGridView14, dataGridView15, dataGridView16, dataGridView17, dataGridView18, dataGridView19, dataGridView20,
			dataGridView21, dataGridView22, dataGridView23;

		private cliext.vector<SimConnectVars> SimRecs = new cliext.vector<SimConnectVars>();
		private cliext.vector<SimVarSet> SimRecSet = new cliext.vector<SimVarSet>();
		private cliext.vector<SimEventRequest> SimEvents = new cliext.vector<SimEventRequest>();
		private cliext.vector<SimSpeak> SimVoice = new cliext.vector<SimSpeak>();
		private cliext.vector<SimSound> SimSoundFiles = new cliext.vector<SimSound>();
		private cliext.vector<SimRadio> SimRadioStations = new cliext.vector<SimRadio>();
		private bool connected;
		private int startup;
		private int resubscribe;
		private string[] ComPortNames;
		private ReadOnlyCollection<InstalledVoice> VoiceNames;
		private bool SimRadio_Scanning;
		private int SimRadio_Current;

		public Form1()
		{
			InitializeComponent();
			connected = Module1.SimConnect_Open(out Module1.hSimConnect, "CppCLRWinformsProjekt", IntPtr.Zero, 0, IntPtr.Zero, 0) == Module1.S_OK;
		}

		private void ReleaseResources()
		{
			if (components != null)
				components.Dispose();
			Module1.SimConnect_Close(Module1.hSimConnect);
		}

		private unsafe void timer2_Tick(object sender, EventArgs e)
		{
			Module1.SimConnect_CallDispatch(Module1.hSimConnect, MyDispatchProc, null);
		}

		/// <summary>
		/// Takes what the simulator sends: its name once the connection is open, and the values of
		/// read request 0 (made by resubGet), the k-th double for the k-th active entry.
		/// </summary>
		private unsafe void MyDispatchProc(SIMCONNECT_RECV* pData, uint cbData, void* pContext)
		{
			switch ((SIMCONNECT_RECV_ID)pData->dwID)
			{
				case SIMCONNECT_RECV_ID.SIMCONNECT_RECV_ID_OPEN:
					UpdateTextBox(new string(((SIMCONNECT_RECV_OPEN*)pData)->szApplicationName));
					break;
				case SIMCONNECT_RECV_ID.SIMCONNECT_RECV_ID_SIMOBJECT_DATA:
					SIMCONNECT_RECV_SIMOBJECT_DATA* pObjData = (SIMCONNECT_RECV_SIMOBJECT_DATA*)pData;
					double* values = (double*)&pObjData->dwData;
					if (pObjData->dwRequestID == 0)
						for (int k = 0; k < pObjData->dwDefineCount && k < SimConnectVars.dvalue.Length; k++)
							SimConnectVars.dvalue[k] = values[k];
					break;
			}
		}

		private void InitializeComponent()
		{
			components = new Container();
			FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			TabControl tabs = new TabControl { Dock = DockStyle.Fill };
			T Add<T>(T control) where T : Control { bar.Controls.Add(control); return control; }
			Button NewButton(string text, EventHandler click) { Button b = Add(new Button { Text = text, AutoSize = true }); b.Click += click; return b; }
			TextBox NewTextBox() { return Add(new TextBox { Width = 90 }); }
			DataTable NewTable(params Type[] types)
			{
				DataTable table = new DataTable();
				for (int i = 0; i < types.Length; i++) table.Columns.Add("c" + i, types[i]);
				return table;
			}
			DataGridViewColumn Column(DataGridViewColumn column, string name, string header, int field, bool readOnly = true)
			{
				column.Name = name;
				column.HeaderText = header;
				column.DataPropertyName = "c" + field;
				column.ReadOnly = readOnly;
				return column;
			}
			DataGridView Grid(string page, DataTable table, DataGridViewCellEventHandler click, params DataGridViewColumn[] columns)
			{
				DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };
				grid.Columns.AddRange(columns);
				grid.DataSource = table;
				grid.CellContentClick += click;
				TabPage tab = new TabPage(page);
				tab.Controls.Add(grid);
				tabs.TabPages.Add(tab);
				return grid;
			}
			// A SimVar grid shows rows { index, SimVar, active, value }.
			DataGridView VarGrid(string page, out DataTable table, DataGridViewCellEventHandler click, string id, string active, string value)
			{
				table = NewTable(typeof(int), typeof(string), typeof(bool), typeof(double));
				return Grid(page, table, click, Column(new DataGridViewTextBoxColumn(), id, "ID", 0), Column(new DataGridViewTextBoxColumn(), null, "SimVar", 1),
					Column(new DataGridViewCheckBoxColumn(), active, "Active", 2), Column(new DataGridViewTextBoxColumn(), value, "Value", 3));
			}
			// The other grids show rows { index, name } or { index, name, parameter, 0 } and a button.
			DataGridView ButtonGrid(string page, out DataTable table, DataGridViewCellEventHandler click, string id, string header, string button, string text, string param = null)
			{
				table = NewTable(typeof(int), typeof(string), typeof(string), typeof(string));
				DataGridViewButtonColumn buttons = new DataGridViewButtonColumn { Name = button, HeaderText = "", Text = text, UseColumnTextForButtonValue = true };
				if (param == null)
					return Grid(page, table, click, Column(new DataGridViewTextBoxColumn(), id, "ID", 0), Column(new DataGridViewTextBoxColumn(), null, header, 1), buttons);
				return Grid(page, table, click, Column(new DataGridViewTextBoxColumn(), id, "ID", 0), Column(new DataGridViewTextBoxColumn(), null, header, 1),
					Column(new DataGridViewTextBoxColumn(), param, "Parameter", 2, false), buttons);
			}

			button4 = NewButton("Load SimVars", button4_Click);
			textBox1 = NewTextBox();
			textBox7 = NewTextBox();
			button3 = NewButton("Subscribe", button3_Click);
			textBox3 = NewTextBox();
			button2 = NewButton("Start refresh", button2_Click);
			button1 = NewButton("Stop refresh", button1_Click);
			button5 = NewButton("Load SimEvents", button5_Click);
			textBox5 = NewTextBox();
			textBox8 = NewTextBox();
			button7 = NewButton("Load speech", button7_Click);
			textBox6 = NewTextBox();
			button8 = NewButton("List voices", button8_Click);
			comboBox2 = Add(new ComboBox { Width = 150 });
			comboBox2.SelectedIndexChanged += comboBox2_SelectedIndexChanged;
			button9 = NewButton("Sound folder", button9_Click);
			textBox10 = NewTextBox();
			button11 = NewButton("Load stations", button11_Click);
			textBox11 = NewTextBox();
			button6 = NewButton("List COM ports", button6_Click);
			comboBox1 = Add(new ComboBox { Width = 120 });
			label5 = Add(new Label { Text = "Simulator", AutoSize = true });
			label5.Click += label5_Click;
			textBox2 = NewTextBox();
			textBox4 = NewTextBox();
			label6 = Add(new Label { Text = "Version", AutoSize = true });
			label6.Click += label6_Click;
			textBox9 = NewTextBox();

			dataGridView1 = VarGrid("Lights", out dataTable1, dataGridView1_CellContentClick, "column1DataGridViewTextBoxColumn", "column3DataGridViewCheckBoxColumn", "Value");
			dataGridView2 = VarGrid("Aircraft", out dataTable2, dataGridView2_CellContentClick, "dataGridViewTextBoxColumn1", "dataGridViewCheckBoxColumn1", "Column4");
			dataGridView7 = VarGrid("Autopilot", out dataTable3, dataGridView7_CellContentClick_1, "dataGridViewTextBoxColumn3", "dataGridViewCheckBoxColumn2", "dataGridViewTextBoxColumn5");
			dataGridView14 = VarGrid("Avionics", out dataTable4, dataGridView14_CellContentClick_1, "dataGridViewTextBoxColumn19", "dataGridViewCheckBoxColumn9", "dataGridViewTextBoxColumn23");
			dataGridView16 = VarGrid("Instruments", out dataTable7, dataGridView16_CellContentClick, "dataGridViewTextBoxColumn24", "dataGridViewCheckBoxColumn11", "dataGridViewTextBoxColumn26");
			dataGridView17 = VarGrid("Fuel", out dataTable8, dataGridView17_CellContentClick, "dataGridViewTextBoxColumn27", "dataGridViewCheckBoxColumn12", "dataGridViewTextBoxColumn29");
			dataGridView18 = VarGrid("Misc", out dataTable9, dataGridView18_CellContentClick, "dataGridViewTextBoxColumn30", "dataGridViewCheckBoxColumn13", "dataGridViewTextBoxColumn32");
			dataGridView20 = ButtonGrid("Set SimVars", out dataTable16, dataGridView20_CellContentClick_1, "dataGridViewTextBoxColumn35", "SimVar", "SimVarSetFire", "Set", "SimVarsetParam");
			dataGridView8 = ButtonGrid("Lights events", out dataTable5, dataGridView8_CellContentClick_1, "dataGridViewTextBoxColumn6", "SimEvent", "dataGridViewTextBoxColumn8", "Fire");
			dataGridView9 = ButtonGrid("Aircraft events", out dataTable6, dataGridView9_CellContentClick, "dataGridViewTextBoxColumn9", "SimEvent", "dataGridViewButtonColumn1", "Fire");
			dataGridView10 = ButtonGrid("Autopilot events", out dataTable10, dataGridView10_CellContentClick, "dataGridViewTextBoxColumn11", "SimEvent", "dataGridViewButtonColumn2", "Fire");
			dataGridView11 = ButtonGrid("Avionics events", out dataTable11, dataGridView11_CellContentClick, "dataGridViewTextBoxColumn13", "SimEvent", "dataGridViewButtonColumn3", "Fire");
			dataGridView12 = ButtonGrid("Instruments events", out dataTable12, dataGridView12_CellContentClick, "dataGridViewTextBoxColumn15", "SimEvent", "dataGridViewButtonColumn4", "Fire");
			dataGridView13 = ButtonGrid("Fuel events", out dataTable13, dataGridView13_CellContentClick, "dataGridViewTextBoxColumn17", "SimEvent", "dataGridViewButtonColumn5", "Fire");
			dataGridView15 = ButtonGrid("Misc events", out dataTable14, dataGridView15_CellContentClick, "dataGridViewTextBoxColumn21", "SimEvent", "dataGridViewButtonColumn6", "Fire");
			dataGridView21 = ButtonGrid("Param events", out dataTable17, dataGridView21_CellContentClick, "dataGridViewTextBoxColumn37", "SimEvent", "SimEventSetFire", "Fire", "SimeventSetParam");
			dataGridView19 = ButtonGrid("Speech", out dataTable15, dataGridView19_CellContentClick, "dataGridViewTextBoxColumn33", "Speech", "dataGridViewButtonColumn7", "Speak");
			dataGridView22 = ButtonGrid("Sounds", out dataTable18, dataGridView22_CellContentClick, "dataGridViewTextBoxColumn39", "Sound", "dataGridViewButtonColumn8", "Play");
			dataGridView23 = ButtonGrid("Radio", out dataTable19, dataGridView23_CellContentClick, "dataGridViewTextBoxColumn41", "Station", "dataGridViewButtonColumn9", "Play");

			openFileDialog1 = new OpenFileDialog();
			openFileDialog2 = new OpenFileDialog();
			openFileDialog3 = new OpenFileDialog();
			folderBrowserDialog1 = new FolderBrowserDialog();
			folderBrowserDialog1.HelpRequest += folderBrowserDialog1_HelpRequest;
			timer1 = new Timer(components) { Interval = 500 };
			timer1.Tick += timer1_Tick_1;
			timer2 = new Timer(components) { Interval = 100, Enabled = true };
			timer2.Tick += timer2_Tick;
			timer3 = new Timer(components) { Interval = 5000 };
			timer3.Tick += timer3_Tick;
			backgroundWorker1 = new BackgroundWorker();
			backgroundWorker1.DoWork += backgroundWorker1_DoWork;
			backgroundWorker2 = new BackgroundWorker();
			backgroundWorker2.DoWork += backgroundWorker2_DoWork;
			backgroundWorker3 = new BackgroundWorker();
			backgroundWorker3.DoWork += backgroundWorker3_DoWork;
			backgroundWorker4 = new BackgroundWorker();
			backgroundWorker4.DoWork += backgroundWorker4_DoWork;

			Controls.Add(tabs);
			Controls.Add(bar);
			ClientSize = new System.Drawing.Size(1200, 600);
			Text = "Flight simulator companion";
			Load += Form1_Load;
			FormClosing += Form1_FormClosing;
		}
	}
}
