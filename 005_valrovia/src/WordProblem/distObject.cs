/*
 * A plain record pairing a distance with a link side and a part index, where part defaults to 0.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class distObject
    {
        public float distance;
        public LinkTileSide linkSide;
        public int part;

        public distObject(float _dist, LinkTileSide _side, int _part = 0)
        {
            distance = _dist;
            linkSide = _side;
            part = _part;
        }
    }
}
