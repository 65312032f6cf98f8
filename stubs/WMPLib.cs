// Stand-in for Windows Media Player's WMPLib interop, which no machine here has: a player that
// prints what it plays, at what volume, and when it stops.
using System;

namespace WMPLib
{
	public interface IWMPControls3
	{
		void play();
		void stop();
	}

	public interface IWMPSettings
	{
		int volume { get; set; }
	}

	public interface WindowsMediaPlayer
	{
		string URL { get; set; }
		IWMPControls3 controls { get; }
		IWMPSettings settings { get; }
	}

	public class WindowsMediaPlayerClass : WindowsMediaPlayer, IWMPControls3, IWMPSettings
	{
		public string URL { get; set; }
		public int volume { get; set; } = 50;
		public IWMPControls3 controls { get { return this; } }
		public IWMPSettings settings { get { return this; } }

		public void play()
		{
			Console.WriteLine("Media player playing " + URL + " at volume " + volume);
		}

		public void stop()
		{
			Console.WriteLine("Media player stopped " + URL);
		}
	}
}
