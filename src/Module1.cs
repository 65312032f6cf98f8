using System;

/// <summary>
/// The module that holds the SimConnect calls and the connection handle they all take.
/// </summary>
internal static partial class Module1
{
	public static IntPtr hSimConnect;
}
