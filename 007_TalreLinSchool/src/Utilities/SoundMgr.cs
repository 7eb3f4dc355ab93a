using UnityEngine;

/// <summary>
/// Plays a sound from the main camera: a child object of the camera carries an AudioSource with
/// the clip and goes away once the clip is over, unless it loops.
/// </summary>
public static class SoundMgr
{
    public static AudioSource PlaySoundOnCam(AudioClip _clip, float _volume = 1f, bool _loop = false)
    {
        return Play(_clip, _volume, _loop, _loop ? -1f : Length(_clip));
    }

    /// <summary>
    /// The clip is loaded from Resources.
    /// </summary>
    public static AudioSource PlaySoundOnCam(string _resourcePath, float _volume, bool _loop)
    {
        return PlaySoundOnCam(Resources.Load<AudioClip>(_resourcePath), _volume, _loop);
    }

    /// <summary>
    /// Plays the clip; its object goes away after <paramref name="_lifetime"/> seconds, or stays
    /// when that is negative.
    /// </summary>
    internal static AudioSource Play(AudioClip _clip, float _volume, bool _loop, float _lifetime)
    {
        var go = new GameObject("Sound " + (_clip != null ? _clip.name : ""));
        Camera cam = Camera.main;
        if (cam != null)
        {
            go.transform.SetParent(cam.transform, false);
        }
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = _clip;
        source.volume = _volume;
        source.loop = _loop;
        source.Play();
        if (_lifetime >= 0f)
        {
            Object.Destroy(go, _lifetime);
        }
        return source;
    }

    internal static float Length(AudioClip _clip)
    {
        return _clip != null ? _clip.length : 0f;
    }
}
