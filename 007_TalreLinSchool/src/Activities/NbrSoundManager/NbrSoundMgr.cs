using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Speaks numbers and number sentences ("12", "PLUS", "5") in the sound language, one clip per
/// word from Resources "NbrSound/&lt;language&gt;/&lt;word&gt;". A sentence lasts as long as its clips;
/// it keeps its words, and each one gets an id to ask whether it is still playing.
/// </summary>
public class NbrSoundMgr
{
    public enum Option { None, first, REPLACE, WIN }

    private class Sentence
    {
        public int Id;
        public List<string> Words;
        public Option Option;
        public float End;
        public Action OnEnd;
    }

    private static CultureInfo s_Language = CultureInfo.CurrentUICulture;
    private static readonly List<Sentence> s_LSentence = new List<Sentence>();
    private static int s_LastId = -1;

    public static void StartLanguage(CultureInfo _culture)
    {
        s_Language = _culture;
    }

    /// <summary>
    /// Speaks one number; returns the sentence id.
    /// </summary>
    public static int PlayNumber(int _number, Option _option, Action _onEnd = null)
    {
        return Play(new List<string> { _number.ToString(CultureInfo.InvariantCulture) }, _option, _onEnd);
    }

    /// <summary>
    /// Speaks the words in order; returns the sentence id. REPLACE cuts what is playing,
    /// otherwise the sentence follows it.
    /// </summary>
    public static int PlayNumberSentence(List<string> _words, Option _option)
    {
        return Play(_words, _option, null);
    }

    public static bool IsStillPlayingSentence(int _id)
    {
        Sentence sentence = s_LSentence.Find(s => s.Id == _id);
        if (sentence == null)
        {
            return false;
        }
        if (Time.time < sentence.End)
        {
            return true;
        }
        Finish(sentence);
        return false;
    }

    private static int Play(List<string> _words, Option _option, Action _onEnd)
    {
        float start = Time.time;
        if (_option == Option.REPLACE)
        {
            foreach (var playing in s_LSentence.ToArray())
            {
                Finish(playing);
            }
        }
        else
        {
            foreach (var playing in s_LSentence)
            {
                start = Mathf.Max(start, playing.End);
            }
        }
        float length = 0f;
        foreach (var word in _words)
        {
            AudioClip clip = Resources.Load<AudioClip>("NbrSound/" + s_Language.Name + "/" + word);
            length += clip != null ? clip.length : 0f;
        }
        var sentence = new Sentence { Id = ++s_LastId, Words = new List<string>(_words), Option = _option, End = start + length, OnEnd = _onEnd };
        s_LSentence.Add(sentence);
        if (length <= 0f && start <= Time.time)
        {
            Finish(sentence);
        }
        return sentence.Id;
    }

    private static void Finish(Sentence _sentence)
    {
        s_LSentence.Remove(_sentence);
        _sentence.OnEnd?.Invoke();
    }
}
