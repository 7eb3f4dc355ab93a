using UnityEngine;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// A kind of circle the sandbox offers (loaded from Resources "FractionSandbox/name"): its
    /// picture and the number of parts it is divided into.
    /// </summary>
    public class CircleFractionConfig : ScriptableObject
    {
        public Sprite CircleSprite;
        public int denominator = 1;
    }
}
