using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The Basket's named sounds ("ChestClose", "HandReleaseInTransfo", ...), loaded from
    /// Resources "Sounds/&lt;name&gt;" and played from the main camera. The returned source stays
    /// until a second after its clip ends, so a caller can wait for the clip and then stop it by
    /// destroying its object.
    /// </summary>
    public class BkSoundMgr
    {
        public static BkSoundMgr Inst { get; } = new BkSoundMgr();

        public AudioSource PlaySound(string _name, float _volume)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + _name);
            return SoundMgr.Play(clip, _volume, false, SoundMgr.Length(clip) + 1f);
        }
    }
}
