// Stand-in for the simulator's SimConnect client library, which no machine here has. It keeps a
// simulated aircraft for real: variable values by name (0 until set), the client's data
// definitions, its mapped events and its data requests, which every dispatch answers with the
// current values. Results are HRESULTs: 0 for success, E_FAIL otherwise.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal enum SIMCONNECT_DATATYPE
{
	SIMCONNECT_DATATYPE_FLOAT32 = 3,
	SIMCONNECT_DATATYPE_FLOAT64 = 4
}

internal enum SIMCONNECT_PERIOD
{
	SIMCONNECT_PERIOD_NEVER = 0,
	SIMCONNECT_PERIOD_SIM_FRAME = 3
}

internal enum SIMCONNECT_RECV_ID
{
	SIMCONNECT_RECV_ID_OPEN = 2,
	SIMCONNECT_RECV_ID_SIMOBJECT_DATA = 8
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct SIMCONNECT_RECV
{
	public uint dwSize;
	public uint dwVersion;
	public uint dwID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct SIMCONNECT_RECV_OPEN
{
	public SIMCONNECT_RECV header;
	public fixed sbyte szApplicationName[256];
	public uint dwApplicationVersionMajor, dwApplicationVersionMinor, dwApplicationBuildMajor, dwApplicationBuildMinor;
	public uint dwSimConnectVersionMajor, dwSimConnectVersionMinor, dwSimConnectBuildMajor, dwSimConnectBuildMinor;
	public uint dwReserved1, dwReserved2;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct SIMCONNECT_RECV_SIMOBJECT_DATA
{
	public SIMCONNECT_RECV header;
	public uint dwRequestID, dwObjectID, dwDefineID, dwFlags, dwentrynumber, dwoutof, dwDefineCount;
	public uint dwData; // the first of the datums, which follow one another
}

internal unsafe delegate void DispatchProc(SIMCONNECT_RECV* pData, uint cbData, void* pContext);

internal static unsafe partial class Module1
{
	public const uint SIMCONNECT_OBJECT_ID_USER = 0;
	public const int S_OK = 0;
	public const int E_FAIL = -2147467259;

	private static readonly IntPtr connection = new IntPtr(1);
	private static bool open;
	private static readonly Dictionary<string, double> variables = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
	private static readonly Dictionary<uint, List<KeyValuePair<string, SIMCONNECT_DATATYPE>>> definitions = new Dictionary<uint, List<KeyValuePair<string, SIMCONNECT_DATATYPE>>>();
	private static readonly Dictionary<uint, string> events = new Dictionary<uint, string>();
	private static readonly Dictionary<uint, uint> requests = new Dictionary<uint, uint>(); // request id: definition id
	private static bool openMessageQueued;

	private static bool Connected(IntPtr hSimConnect)
	{
		return open && hSimConnect == connection;
	}

	private static int Size(SIMCONNECT_DATATYPE type)
	{
		// Every type but FLOAT32 counts as 8 bytes and is read as a double, whereas SimConnect
		// also has integer and string data types, with sizes of their own.
		return type == SIMCONNECT_DATATYPE.SIMCONNECT_DATATYPE_FLOAT32 ? 4 : 8;
	}

	public static int SimConnect_Open(out IntPtr phSimConnect, string szName, IntPtr hWnd, uint UserEventWin32, IntPtr hEventHandle, uint ConfigIndex)
	{
		// SimConnect_Open here always succeeds and ignores every argument, whereas SimConnect's
		// Open returns a failure when no simulator is running.
		open = true;
		openMessageQueued = true;
		phSimConnect = connection;
		return S_OK;
	}

	public static int SimConnect_Close(IntPtr hSimConnect)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		open = false;
		definitions.Clear();
		events.Clear();
		requests.Clear();
		return S_OK;
	}

	public static int SimConnect_MapClientEventToSimEvent(IntPtr hSimConnect, uint EventID, sbyte* EventName)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		events[EventID] = new string(EventName);
		return S_OK;
	}

	public static int SimConnect_TransmitClientEvent(IntPtr hSimConnect, uint ObjectID, uint EventID, uint dwData, uint GroupID, uint Flags)
	{
		string name;
		if (!Connected(hSimConnect) || !events.TryGetValue(EventID, out name)) return E_FAIL;
		// The event is only logged here, while SimConnect passes it to the simulator, where it
		// takes effect.
		Console.WriteLine("Simulator received event " + name + " with data " + dwData);
		return S_OK;
	}

	public static int SimConnect_AddToDataDefinition(IntPtr hSimConnect, uint DefineID, sbyte* DatumName, sbyte* UnitsName, SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		List<KeyValuePair<string, SIMCONNECT_DATATYPE>> definition;
		if (!definitions.TryGetValue(DefineID, out definition))
			definitions[DefineID] = definition = new List<KeyValuePair<string, SIMCONNECT_DATATYPE>>();
		definition.Add(new KeyValuePair<string, SIMCONNECT_DATATYPE>(new string(DatumName), DatumType));
		return S_OK;
	}

	public static int SimConnect_ClearDataDefinition(IntPtr hSimConnect, uint DefineID)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		definitions.Remove(DefineID);
		return S_OK;
	}

	/// <summary>
	/// Writes the values at pDataSet, laid out as the definition's datums, into the aircraft's
	/// variables. cbUnitSize must be the definition's size.
	/// </summary>
	public static int SimConnect_SetDataOnSimObject(IntPtr hSimConnect, uint DefineID, uint ObjectID, uint Flags, uint ArrayCount, uint cbUnitSize, void* pDataSet)
	{
		List<KeyValuePair<string, SIMCONNECT_DATATYPE>> definition;
		if (!Connected(hSimConnect) || !definitions.TryGetValue(DefineID, out definition)) return E_FAIL;
		int size = 0;
		foreach (var datum in definition) size += Size(datum.Value);
		if (cbUnitSize != size) return E_FAIL;
		byte* p = (byte*)pDataSet;
		foreach (var datum in definition)
		{
			variables[datum.Key] = datum.Value == SIMCONNECT_DATATYPE.SIMCONNECT_DATATYPE_FLOAT32 ? *(float*)p : *(double*)p;
			Console.WriteLine("Simulator set " + datum.Key + " to " + variables[datum.Key]);
			p += Size(datum.Value);
		}
		return S_OK;
	}

	public static int SimConnect_RequestDataOnSimObject(IntPtr hSimConnect, uint RequestID, uint DefineID, uint ObjectID, SIMCONNECT_PERIOD Period, uint Flags, uint origin, uint interval, uint limit)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		// Here the period only switches a request on or off: any period but NEVER is answered on
		// every dispatch, and the flags, origin, interval and limit are ignored, whereas
		// SimConnect sends data at the chosen period, only once for SIMCONNECT_PERIOD_ONCE.
		if (Period == SIMCONNECT_PERIOD.SIMCONNECT_PERIOD_NEVER)
			requests.Remove(RequestID);
		else
			requests[RequestID] = DefineID;
		return S_OK;
	}

	/// <summary>
	/// Hands pfcnDispatch the queued open message, then for each data request the current values
	/// of its definition's datums.
	/// </summary>
	public static int SimConnect_CallDispatch(IntPtr hSimConnect, DispatchProc pfcnDispatch, void* pContext)
	{
		if (!Connected(hSimConnect)) return E_FAIL;
		if (openMessageQueued)
		{
			openMessageQueued = false;
			SIMCONNECT_RECV_OPEN message = new SIMCONNECT_RECV_OPEN();
			message.header.dwSize = (uint)sizeof(SIMCONNECT_RECV_OPEN);
			message.header.dwID = (uint)SIMCONNECT_RECV_ID.SIMCONNECT_RECV_ID_OPEN;
			byte[] name = System.Text.Encoding.ASCII.GetBytes("SimConnect stand-in");
			for (int i = 0; i < name.Length; i++) message.szApplicationName[i] = (sbyte)name[i];
			pfcnDispatch(&message.header, message.header.dwSize, pContext);
		}
		foreach (KeyValuePair<uint, uint> request in new List<KeyValuePair<uint, uint>>(requests))
		{
			List<KeyValuePair<string, SIMCONNECT_DATATYPE>> definition;
			if (!definitions.TryGetValue(request.Value, out definition)) continue;
			int size = sizeof(SIMCONNECT_RECV_SIMOBJECT_DATA) - sizeof(uint);
			foreach (var datum in definition) size += Size(datum.Value);
			byte[] buffer = new byte[size];
			fixed (byte* b = buffer)
			{
				SIMCONNECT_RECV_SIMOBJECT_DATA* message = (SIMCONNECT_RECV_SIMOBJECT_DATA*)b;
				message->header.dwSize = (uint)size;
				message->header.dwID = (uint)SIMCONNECT_RECV_ID.SIMCONNECT_RECV_ID_SIMOBJECT_DATA;
				message->dwRequestID = request.Key;
				message->dwDefineID = request.Value;
				message->dwDefineCount = (uint)definition.Count;
				byte* p = (byte*)&message->dwData;
				foreach (var datum in definition)
				{
					double value;
					variables.TryGetValue(datum.Key, out value);
					if (datum.Value == SIMCONNECT_DATATYPE.SIMCONNECT_DATATYPE_FLOAT32) *(float*)p = (float)value;
					else *(double*)p = value;
					p += Size(datum.Value);
				}
				pfcnDispatch(&message->header, (uint)size, pContext);
			}
		}
		return S_OK;
	}
}
