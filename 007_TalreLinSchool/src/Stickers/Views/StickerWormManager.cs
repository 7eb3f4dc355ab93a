using UnityEngine;

namespace TalreLin.School.Stickers.Views
{
    /// <summary>
    /// The worm of the sticker zone: it follows a target until told to stop at one, then it stays there (the zone
    /// then hands it to the page bar as the selector).
    /// </summary>
    public class StickerWormManager : MonoBehaviour
    {
        [SerializeField] private Transform worm;
        [SerializeField] private Transform following;

        public Transform Worm => worm;

        void Update()
        {
            if (following)
            {
                worm.position = following.position;
            }
        }

        public void StopFollowing(Transform target)
        {
            following = null;
            if (target)
            {
                worm.position = target.position;
            }
        }
    }
}
