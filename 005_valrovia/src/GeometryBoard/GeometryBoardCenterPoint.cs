/*
 * Holds a board position between two GeometryBoardPoint instances, stores a coordinate label for
 * it, and sets the starting color of its image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.GeometryBoard
{
    public class GeometryBoardCenterPoint : GeometryBoardPointBase
    {
        public GeometryBoardPoint CurrentBoardPoint0 { get; private set; }
        public GeometryBoardPoint CurrentBoardPoint1 { get; private set; }
        public string StrCoord { get; private set; }
        /// <summary>
        /// With _activeImg false, the alpha is set to zero before defaultColor is captured, so
        /// later touch highlights fade back to transparent rather than to the color read in Awake.
        /// </summary>
        public void Init(GeometryBoardPoint _point0, GeometryBoardPoint _point1, string _strCoord, bool _activeImg = true)
        {
            CurrentBoardPoint0 = _point0;
            CurrentBoardPoint1 = _point1;
            StrCoord = _strCoord;
            Color c = imgPoint.color;
            c.a = _activeImg ? c.a : 0;
            imgPoint.color = c;
            defaultColor = imgPoint.color;
        }
    }
}
