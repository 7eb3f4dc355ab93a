/*
 * A single-method provider that hands over a Sprite on each Obtain call.
 */
using UnityEngine;

namespace VALROVIA.Achievements
{
    public interface IAchievementThumbnailImageProvider
    {
        Sprite Obtain();
    }
}
