/*
 * Wraps simulator variables, simulator events, variable writes and the program's sound, radio and
 * speech output as small objects, most of which number themselves from a static counter that the
 * matching clear() resets. Reads go through two static 100-slot buffers that every SimConnectVars
 * shares, each instance holding only its slot index. Events are mapped to simulator event names
 * when a SimEventRequest is built and sent by fire(); SimVarSet.fire writes raw bytes to a data
 * definition. Both go through Module1 with Module1.hSimConnect, so the connection must be open
 * before any event request is constructed.
 */
using System;
using System.Runtime.InteropServices;


using System.Collections.ObjectModel;

using System.Speech.Synthesis;
using System.Windows.Forms;
using WMPLib;

internal class ArgumentType
{
	public float val;
	public byte id;

	public ArgumentType()
	{
		val = 0.0F;
		id = 0;
	}
}

/// <summary>
/// Pairs an untyped pointer with a byte size and id, matching the (void*, byte) arguments that
/// SimEventRequest.fire and SimVarSet.fire take.
/// </summary>
internal class ArgumentType2
{
	public unsafe void* handle;
	public byte size;
	public byte id;

	public unsafe ArgumentType2()
	{
		handle = null;
		size = 0;
		id = 0;
	}
}

/// <summary>
/// Describes one subscribed simulator variable by name and unit; its value lives in the shared
/// static buffers, not in the instance.
/// </summary>
internal class SimConnectVars
{
	public int id;
	public int QueueId;
	public int DefinitionId;
	public bool active;
	public bool subscribed;
	public string SimVar;
	public string SimUnit;
	public int req_ID;
	public int var_type;

	public ushort ValueC;
	public ushort index;
	public ushort cindex;

	public static int idcounter = 0; // id generator
	public static int buffer_counter = 0;
	/// <summary>
	/// Shared by all instances: get_double reads dvalue at index and get_data reads cvalue at
	/// cindex, so any slot above 99 is out of range.
	/// </summary>
	public static double[] dvalue = new double[100];
	public static ushort[] cvalue = new ushort[100]; 
	
	/// <summary>
	/// Only this constructor takes a number from idcounter; the parameterless one leaves id at 0.
	/// </summary>
	public SimConnectVars(string SVar, string SUnit, int vtype)
	{
		id = 0;
		QueueId = 0;
		DefinitionId = 0;
		active = false;
		subscribed = false;
		SimVar = SVar;
		SimUnit = SUnit;
		req_ID = 0;
		ValueC = 0;
		index = 0;
		cindex = 0;
		var_type = vtype;

		// allocate id
		id = idcounter;
		idcounter++;
	}

	public SimConnectVars()
	{
		id = 0;
		QueueId = 0;
		DefinitionId = 0;
		active = false;
		subscribed = false;
		req_ID = 0;
		ValueC = 0;
		index = 0;
		cindex = 0;
		var_type = -1;

	}

	/// <summary>
	/// Objects already built keep their ids, so ids issued after a clear can repeat older ones.
	/// </summary>
	public static void clear() { idcounter = buffer_counter = 0; }

	/// <summary>
	/// Points both buffer indexes at one slot and sets buffer_counter one past it, e.g. slot 4
	/// makes buffer_counter 5.
	/// </summary>
	public void set_data_buffer(int d_index)
	{
		ushort myindex = (ushort)d_index;
		index = myindex;
		cindex = myindex;
		QueueId = d_index;
		buffer_counter = d_index + 1;
		subscribed = true;
	}

	/// <summary>
	/// Gives 0 until set_data_buffer has marked the variable subscribed.
	/// </summary>
	public double get_double()
	{
		if (subscribed == true)
			return dvalue[index];
		else
			return 0;
	}

	/// <summary>
	/// Gated by active rather than subscribed, and nothing in this class sets active, so it stays 0
	/// until other code does.
	/// </summary>
	public ushort get_data()
	{
		if (active == true)
			return cvalue[cindex];
		else
			return 0;
	}

	/// <summary>
	/// Leaves subscribed as it is, so get_double then reads slot 0.
	/// </summary>
	public void reset()
	{
		index = 0;
		cindex = 0;
		QueueId = 0;
	}
}

internal class SimEventRequest
{
	public int id;
	public int EventId;
	public bool active;
	public string SimEvent;
	public int param_type;
	public bool accepts_params;
	public int var_type;

	public static int idcounter = 0; // id generator

	/// <summary>
	/// The event name is copied to an unmanaged ANSI string only for the mapping call and freed
	/// right after it.
	/// </summary>
	public unsafe SimEventRequest(string SEv, int iparam_type, int ev_id, int vtype)
	{
		id = 0;
		EventId = ev_id;
		active = true;
		SimEvent = SEv;
		param_type = iparam_type;
		accepts_params = false;
		var_type = vtype;

		// allocate id
		id = idcounter;

		// Map Event
		IntPtr TempStrPtr = Marshal.StringToHGlobalAnsi(SimEvent);
		Module1.SimConnect_MapClientEventToSimEvent(Module1.hSimConnect, (uint)EventId, (sbyte*)TempStrPtr.ToPointer());
		Marshal.FreeHGlobal(TempStrPtr);

		//Advance id
		idcounter++;
		// Only this constructor sets accepts_params, and only once the mapping call has returned.
		accepts_params = true;
	}

	public unsafe SimEventRequest(string SEv, int ev_id, int vtype)
	{
		id = 0;
		EventId = ev_id;
		active = true;
		SimEvent = SEv;
		param_type = 0;
		accepts_params = false;
		var_type = vtype;

		// allocate id
		id = idcounter;

		// Map Event
		IntPtr TempStrPtr = Marshal.StringToHGlobalAnsi(SimEvent);
		Module1.SimConnect_MapClientEventToSimEvent(Module1.hSimConnect, (uint)EventId, (sbyte*)TempStrPtr.ToPointer());
		Marshal.FreeHGlobal(TempStrPtr);

		//Advance id
		idcounter++;
	}

	/// <summary>
	/// Maps no event and takes no id.
	/// </summary>
	public SimEventRequest()
	{
		id = 0;
		EventId = 0;
		active = true;
		param_type = 0;
		accepts_params = false;
		var_type = 0;
	}

	public static void clear() { idcounter = 0; }

	public unsafe void fire()
	{
		Console.WriteLine("Firing SimEvent " + SimEvent + " " + System.Convert.ToString(id));
		// Only E_FAIL is reported, and any other failing result passes silently. Flag 16 makes the
		// group argument 1 a priority.
		if (Module1.SimConnect_TransmitClientEvent(Module1.hSimConnect, Module1.SIMCONNECT_OBJECT_ID_USER, (uint)EventId, 0, 1, 16) == Module1.E_FAIL)
		{
			Console.WriteLine("SimEvent FAILED at id: " + System.Convert.ToString(id) + " -> " + SimEvent);
		}
	}

	/// <summary>
	/// Reads the argument as a float, so ihandle must point at four readable bytes; the value is
	/// cast to uint for the event data, dropping any fraction.
	/// </summary>
	public unsafe void fire(void* ihandle, byte isize)
	{
		float ivalue = *(float*)ihandle;
		Console.WriteLine("Firing SimEvent " + SimEvent + " " + System.Convert.ToString(id) + " --> " + System.Convert.ToString(ivalue));

		Console.WriteLine("Before -> " + System.Convert.ToString(ivalue));
		// The int that dec2bcd returns fits a float exactly, since its largest result, 0x65535
		// (415029), is below 2^24.
		if (param_type == 1) ivalue = dec2bcd(ivalue);
		Console.WriteLine("After -> " + System.Convert.ToString(ivalue));

		if (Module1.SimConnect_TransmitClientEvent(Module1.hSimConnect, Module1.SIMCONNECT_OBJECT_ID_USER, (uint)EventId, (uint)ivalue, 1, 16) == Module1.E_FAIL)
		{
			Console.WriteLine("SimEvent FAILED at id: " + System.Convert.ToString(id) + " -> " + SimEvent);
		}

	}

	/// <summary>
	/// Same path as the pointer overload, with the value passed directly.
	/// </summary>
	public unsafe void fire(float data)
	{
		Console.WriteLine("Firing SimEvent " + SimEvent + " " + System.Convert.ToString(id) + " --> " + System.Convert.ToString(data));

		if (param_type == 1) data = dec2bcd(data);

		if (Module1.SimConnect_TransmitClientEvent(Module1.hSimConnect, Module1.SIMCONNECT_OBJECT_ID_USER, (uint)EventId, (uint)data, 1, 16) == Module1.E_FAIL)
		{
			Console.WriteLine("SimEvent FAILED at id: " + System.Convert.ToString(id) + " -> " + SimEvent);
		}

	}

	/// <summary>
	/// Packs a number as binary-coded decimal, one decimal digit per four bits. Example: 118.5
	/// gives longval 118, hundreds 11800, fraction 50, so longval becomes 11850 and the result is
	/// 0x11850 (72784).
	/// </summary>
	public int dec2bcd(float idec)
	{
		uint quotient;
		int shift; 
		ushort fraction;
		uint longval;
		ushort num;
		uint bcd;
		int hundreds;

		Console.WriteLine("idec " + System.Convert.ToString(idec));

		// Integer part of the magnitude.
		longval = (uint)Math.Abs(idec);

		Console.WriteLine("idec " + System.Convert.ToString(idec));

		// The fraction is the two digits after the point, rounded, and it is added to the
		// integer part times 100.
		hundreds = (int)(longval * 100);
		fraction = (ushort)Math.Round((idec * 100.0) - hundreds);

		// With no fraction the value is left unscaled, so 118.00 gives 0x118 while 118.50 gives
		// 0x11850.
		if (fraction != 0)
		{
			longval = (uint)hundreds;

			longval = longval + fraction;
		}

		bcd = 0;
		shift = 0;

		// The digit loop works on a 16-bit copy, so only values up to 65535 convert digit for
		// digit.
		num = (ushort)longval;

		if (num > 0)
		{
			do
			{
				quotient = num / 10u;
				// Takes the lowest decimal digit and places it in the next four-bit field, e.g.
				// 11850 yields 0, 5, 8, 1, 1 at shifts 0 through 16.
				bcd = bcd + (uint)((num - (quotient * 10)) << shift);
				num = (ushort)quotient;
				shift += 4;
			} while (num > 0);
		}

		return (int)bcd;
	}
}

/// <summary>
/// Plays sound files by path through one media player shared by every instance.
/// </summary>
internal class SimSound
{
	public string filepath;
	public string filename;
	public int id;

	public static int idcounter = 0; // id generator
	/// <summary>
	/// Being static, one Play call replaces whatever another SimSound was playing. SimRadio holds
	/// its own player, so its playback and volume are separate.
	/// </summary>
	public static WindowsMediaPlayer Player1 = new WindowsMediaPlayerClass();
	public static IWMPControls3 controls = (IWMPControls3)Player1.controls;

	public SimSound(string ifilepath)
	{
		// Basic setup
		filepath = ifilepath;
		id = 0;

		// allocate id
		id = idcounter;
		idcounter++;

		String[] temparray;
		// Keeps the text after the last backslash; a path with no backslash is kept whole.
		temparray = filepath.Split('\\');
		filename = temparray[temparray.Length - 1];
		Console.WriteLine("Registering SimSound " + System.Convert.ToString(id) + " --> " + filename);
	}

	public static void clear() { idcounter = 0; } // reset id generator


	public void Play()
	{
		Console.WriteLine("Firing SimSound " + System.Convert.ToString(id) + " --> " + filepath);
		Player1.URL = filepath;
		controls.play();
	}

	public static void Stop()
	{
		controls.stop();
	}

	//Change System.Volume Control
	public static void VolumeUp()
	{
		// Steps by 5 only below 95, so 94 becomes 99 and a volume of 95 or more is left as it is.
		if (Player1.settings.volume < 95)
			Player1.settings.volume += 5;
	}
	/// <summary>
	/// Halves the volume with integer division: 40 becomes 20, 3 becomes 2, and 1 is left, so it
	/// never reaches 0 this way.
	/// </summary>
	public static void VolumeDown()
	{
		if (Player1.settings.volume > 1)
		{
			int setvol;
			setvol = Player1.settings.volume / 2;
			Player1.settings.volume -= setvol;
		}
	}
	public static void setvolume(int x)
	{
		Player1.settings.volume = x;
	}


}

/// <summary>
/// Streams a named station URL through its own static player.
/// </summary>
internal class SimRadio
{
	public string url;
	public string station;
	public int id;

	public static int idcounter = 0; // id generator
	public static WindowsMediaPlayer Player1 = new WindowsMediaPlayerClass();
	public static IWMPControls3 controls = (IWMPControls3)Player1.controls;
	/// <summary>
	/// Tracks only the Play and Stop calls made here.
	/// </summary>
	public static bool playing = false;

	public SimRadio(string istation, string iurl)
	{
		// Basic setup
		url = iurl;
		station = istation;
		id = 0;

		// allocate id
		id = idcounter;
		idcounter++;
		Console.WriteLine("Registering SimRadio " + System.Convert.ToString(id) + " --> " + station + " : " + url);

	}

	public static void clear() { idcounter = 0; } // reset id generator

	public void Play()
	{
		Console.WriteLine("Firing SimRadio " + System.Convert.ToString(id) + " --> " + url);
		Player1.URL = url;
		controls.play();
		playing = true;
	}

	public static void Stop()
	{
		controls.stop();
		playing = false;
	}

	//Change System.Volume Control
	public static void VolumeUp()
	{
		if (Player1.settings.volume < 95)
			Player1.settings.volume += 5;
	}

	/// <summary>
	/// Steps down by 5 only above 5, so 7 becomes 2 and 5 is left as it is.
	/// </summary>
	public static void VolumeDown()
	{
		if (Player1.settings.volume > 5)
			Player1.settings.volume -= 5;
	}

	public static int getvolume()
	{
		return Player1.settings.volume;
	}

	public static void setvolume(int x)
	{
		Player1.settings.volume = x;
	}

}

/// <summary>
/// Speaks stored phrases through one synthesizer shared by all instances, so voice and volume
/// changes affect every phrase.
/// </summary>
internal class SimSpeak
{
	public static SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer();
	public static ReadOnlyCollection<InstalledVoice> voiceCollection = null;
	public static int idcounter = 0; // id generator
	/// <summary>
	/// Mirrors the synthesizer volume, but only these volume methods update it.
	/// </summary>
	public static int volume_level = 100;
	public int id;
	public string speech;

	/// <summary>
	/// Also refreshes the static voiceCollection cache.
	/// </summary>
	public static ReadOnlyCollection<InstalledVoice> get_voices()
	{
		voiceCollection = speechSynthesizer.GetInstalledVoices();
		return voiceCollection;
	}

	public static void change_voice(string svoice) { speechSynthesizer.SelectVoice(svoice); }
	public static void clear() { idcounter = 0; } // reset id generator

	public SimSpeak(string ispeech)
	{
		// Basic setup
		id = 0;
		speech = ispeech;

		// allocate id
		id = idcounter;
		idcounter++;
	}

	/// <summary>
	/// SpeechSynthesizer.Speak is synchronous, so the caller waits until the phrase ends.
	/// </summary>
	public void speak() { 
		Console.WriteLine("Firing SimVoice " + System.Convert.ToString(id) + " --> " + speech);
		speechSynthesizer.Speak(speech);
	}

	/// <summary>
	/// Steps by 10 only below 90, so 85 becomes 95; Volume_Down stops above 10 the same way.
	/// </summary>
	public static void Volume_Up() { if (speechSynthesizer.Volume < 90) { speechSynthesizer.Volume = speechSynthesizer.Volume + 10; volume_level = speechSynthesizer.Volume; } } //Change system.Volume control
	public static void Volume_Down() { if (speechSynthesizer.Volume > 10) { speechSynthesizer.Volume = speechSynthesizer.Volume - 10; volume_level = speechSynthesizer.Volume; } }
	public static void VolumeTo25() { speechSynthesizer.Volume = 25; volume_level = 25; }
	public static void VolumeTo50() { speechSynthesizer.Volume = 50; volume_level = 50; }
	public static void VolumeTo75() { speechSynthesizer.Volume = 75; volume_level = 75; }
	public static void VolumeTo100() { speechSynthesizer.Volume = 100; volume_level = 100; }
}

/// <summary>
/// Writes a value to a simulator variable through a data definition numbered from the caller's id.
/// </summary>
internal class SimVarSet
{
	public int id;
	public int DefinitionId;
	public string SimVar;
	public string SimUnit;

	public static int idcounter = 0; // id generator

	/// <summary>
	/// The id comes from the caller; idcounter only counts instances and assigns nothing.
	/// </summary>
	public SimVarSet(int in_ID, string SVar, string SUnit)
	{
		id = 0;
		DefinitionId = 0;
		SimVar = SVar;
		SimUnit = SUnit;
		id = in_ID;
		DefinitionId = in_ID; 
		idcounter++;
	}

	public SimVarSet()
	{
		id = 0;
		DefinitionId = 0;
	}

	public static void clear() { idcounter = 0; }


	/// <summary>
	/// Sends isize bytes from ihandle to data definition DefinitionId + 50 on the user object, e.g.
	/// id 3 writes through definition 53. The log line reads the first four bytes as a float.
	/// </summary>
	public unsafe void fire(void* ihandle, byte isize)
	{
		float ivalue = *(float*)ihandle;
		Console.WriteLine("Firing SimVarSet " + SimVar + " " + System.Convert.ToString(DefinitionId) + " --> " + System.Convert.ToString(ivalue));

		if (Module1.SimConnect_SetDataOnSimObject(Module1.hSimConnect, (uint)(DefinitionId + 50),
					Module1.SIMCONNECT_OBJECT_ID_USER, 0, 0, isize, ihandle) == Module1.E_FAIL)
		{
			Console.WriteLine("SimVarSet FAILED at id: " + System.Convert.ToString(DefinitionId) + " -> " + SimVar);
		}
	}

	public unsafe void fire(float data)
	{
		// Passes the address of the local copy with size 4; the pointer is only used during the
		// call.
		fire(&data, sizeof(float));
	}
}
