// Stand-in for System.Speech.Synthesis, which Mono lacks: a synthesizer with its own three voices
// that prints the voice, the volume and the text it is given instead of speaking it.
using System.Collections.ObjectModel;

namespace System.Speech.Synthesis
{
	public class VoiceInfo
	{
		public string Name { get; private set; }
		internal VoiceInfo(string name) { Name = name; }
	}

	public class InstalledVoice
	{
		public VoiceInfo VoiceInfo { get; private set; }
		internal InstalledVoice(string name) { VoiceInfo = new VoiceInfo(name); }
	}

	public class SpeechSynthesizer
	{
		private static readonly ReadOnlyCollection<InstalledVoice> voices = new ReadOnlyCollection<InstalledVoice>(
			new[] { new InstalledVoice("Stand-in Voice A"), new InstalledVoice("Stand-in Voice B"), new InstalledVoice("Stand-in Voice C") });
		private InstalledVoice voice = voices[0];
		private int volume = 100;

		public int Volume
		{
			get { return volume; }
			set
			{
				if (value < 0 || value > 100) throw new ArgumentOutOfRangeException("value");
				volume = value;
			}
		}

		public ReadOnlyCollection<InstalledVoice> GetInstalledVoices() { return voices; }

		public void SelectVoice(string name)
		{
			foreach (InstalledVoice v in voices)
				if (v.VoiceInfo.Name == name) { voice = v; return; }
			throw new ArgumentException("No installed voice is named " + name, "name");
		}

		public void Speak(string textToSpeak)
		{
			Console.WriteLine("Speaking with " + voice.VoiceInfo.Name + " at volume " + volume + ": " + textToSpeak);
		}
	}
}
