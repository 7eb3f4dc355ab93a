using System.Collections.Generic;

namespace TalreLin.School.Activities.NbrSoundManager
{
    /// <summary>
    /// Shortcuts for NbrSoundMgr on a sentence id and on a list of words.
    /// </summary>
    public static class NbrSoundMgrExtensions
    {
        public static bool IsStillPlayingSentence(this int _sentenceId)
        {
            return NbrSoundMgr.IsStillPlayingSentence(_sentenceId);
        }

        /// <summary>
        /// Speaks the words at once, cutting what was playing; returns the sentence id.
        /// </summary>
        public static int PlayNumberSentence(this List<string> _words)
        {
            return NbrSoundMgr.PlayNumberSentence(_words, NbrSoundMgr.Option.REPLACE);
        }
    }
}
