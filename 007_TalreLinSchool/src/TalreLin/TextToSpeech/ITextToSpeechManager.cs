/*
 * Internal speech contract: read text aloud, silence it, and report whether it is enabled.
 */
namespace TalreLin.TextToSpeech
{
    internal interface ITextToSpeechManager
    {
        void Read(string text);
        void Silence();
        bool Enabled { get; }
    }
}
