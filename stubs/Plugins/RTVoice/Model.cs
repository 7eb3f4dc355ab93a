// Stand-in for Crosstales RT-Voice (Crosstales.RTVoice.Model): a voice, and the wrapper of one utterance.
namespace Crosstales.RTVoice.Model
{
    public class Voice
    {
        public Voice(string name, string culture)
        {
            Name = name;
            Culture = culture;
        }

        public string Name { get; }

        public string Culture { get; }
    }

    public class Wrapper
    {
        static int count;

        public Wrapper(string text, Voice voice)
        {
            Text = text;
            Voice = voice;
        }

        /// <summary>
        /// Uids here count up from utterance-1 within a run, whereas RT-Voice gives each utterance
        /// a new GUID.
        /// </summary>
        public string Uid { get; } = "utterance-" + ++count;

        public string Text { get; }

        public Voice Voice { get; }

        public override string ToString() => $"{Uid}: \"{Text}\"";
    }
}
