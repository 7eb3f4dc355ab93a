/*
 * Non-generic Sprite form of ResourceAsset, usable as a Unity asset type.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.ResourceAsset
{
    public class SpriteResourceAsset : ResourceAsset<Sprite>
    {
    }
}
