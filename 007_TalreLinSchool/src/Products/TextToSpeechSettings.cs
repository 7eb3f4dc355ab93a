using System;
using TalreLin.TextToSpeech;

namespace TalreLin.School.Products
{
    /// <summary>
    /// A product's speech settings: which text-to-speech manager reads texts aloud, and whether
    /// reading is on.
    /// </summary>
    [Serializable]
    public class TextToSpeechSettings
    {
        public TextToSpeechManagerType Type;
        public bool Enable;
    }
}
