/*
 * Four speech manager kinds, Log, UAP, Multiplexer and RTVoice, valued 0 to 3.
 */
namespace TalreLin.TextToSpeech
{
	public enum TextToSpeechManagerType
    {
        Log, UAP, Multiplexer, RTVoice
    }
}
