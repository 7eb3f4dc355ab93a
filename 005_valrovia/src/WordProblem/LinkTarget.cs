/*
 * Describes where a link to a tile begins. ApplySizes stores the tile, side and part, then derives
 * startPointX from the tile's edges. Refresh clears the fields so the object can be reused.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class LinkTarget
    {
        public ValueTileBase tile;
        public LinkTileSide linkSide;
        public int part;
        public float startPointX { get; private set; }
        public float sizeX;
        
        public int LinkStartIndex;
        public int LinkEndIndex;

        public AlignTileMode alignMode;
        public bool canApplyValue;

        public void ApplySizes(ValueTileBase _tile, LinkTileSide _side, int _part = 0)
        {
            tile = _tile;
            linkSide = _side;
            part = _part;

            // Used only by the corner sides, e.g. part 2 with FractionSize 50 gives 100.
            var containerSize = tile.FractionSize * part;
            
            switch (linkSide)
            {
                case LinkTileSide.Left:
                    // Left and Right take the opposite edge: a Left link starts at the tile's
                    // right edge, and a Right link starts at its left edge.
                    startPointX = tile.RightPoint.x;
                    break;
                case LinkTileSide.Right:
                    startPointX = tile.LeftPoint.x;
                    break;
                case LinkTileSide.TopLeft:
                case LinkTileSide.BottomLeft:
                    // Corner sides measure inward from the same-side edge, e.g. left point 0 with
                    // containerSize 100 gives 100.
                    startPointX = tile.LeftPoint.x + containerSize;
                    break;
                case LinkTileSide.TopRight:
                case LinkTileSide.BottomRight:
                    startPointX = tile.RightPoint.x - containerSize;
                    break;

                default:
                    // For any other side, startPointX keeps its previous value even though tile,
                    // side and part were already replaced.
                    return;
            }
        }

        public void Refresh()
        {
            tile = null;
            part = 0;
            startPointX = 0;
            LinkStartIndex = LinkEndIndex = 0;
            canApplyValue = false;
            // linkSide and sizeX are not reset here.
            alignMode = AlignTileMode.Tile;
        }
    }
}
