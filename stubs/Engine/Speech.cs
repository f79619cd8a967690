// Stand-in for the engine's keyword recognizer (there is no speech device here): it keeps its
// keywords, Start/Stop/Dispose, and the host's part can Say a phrase, which raises OnPhraseRecognized
// only for one of its keywords while it runs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Windows.Speech
{
	public struct PhraseRecognizedEventArgs
	{
		public readonly string text;
		public PhraseRecognizedEventArgs(string text) { this.text = text; }
	}

	public class KeywordRecognizer
	{
		public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);
		public event PhraseRecognizedDelegate OnPhraseRecognized;
		internal static readonly List<KeywordRecognizer> live = new List<KeywordRecognizer>();

		public IEnumerable<string> Keywords { get; }
		public bool IsRunning { get; private set; }

		public KeywordRecognizer(string[] keywords)
		{
			Keywords = keywords.ToArray();
			live.Add(this);
		}

		public void Start() => IsRunning = true;
		public void Stop() => IsRunning = false;
		public void Dispose() { IsRunning = false; live.Remove(this); }

		/// The host's part speaks: each running recognizer that has the phrase as a keyword hears it.
		public static void Say(string phrase)
		{
			foreach (var r in live.ToArray())
				if (r.IsRunning && r.Keywords.Contains(phrase)) r.OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs(phrase));
		}
	}
}
