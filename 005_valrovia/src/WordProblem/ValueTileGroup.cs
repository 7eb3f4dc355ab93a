using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// Linked tiles as a bar model: lines of tiles from top to bottom, each from left to right. A line compares with the
    /// one under it when it is the first, else with the one above it.
    /// </summary>
    public class ValueTileGroup : MonoBehaviour
    {
        public event Action<ValueTileGroup> onClickedAction;

        public List<TileLine> TileLines { get; } = new List<TileLine>();

        private int LineIndex(ValueTileBase tile)
        {
            return TileLines.FindIndex(l => l.list.Contains(tile));
        }

        public TileLine GetLine(ValueTileBase tile)
        {
            int index = LineIndex(tile);
            return index < 0 ? null : TileLines[index];
        }

        /// <summary>
        /// Null when the tile is in no line of the group.
        /// </summary>
        public bool? IsFirstLine(ValueTileBase tile)
        {
            int index = LineIndex(tile);
            if (index < 0) return null;
            return index == 0;
        }

        public TileLine GetCompareLine(ValueTileBase tile)
        {
            int index = LineIndex(tile);
            if (index < 0) return null;
            int compare = index == 0 ? 1 : index - 1;
            return compare < TileLines.Count ? TileLines[compare] : null;
        }

        /// <summary>
        /// The compared line's last tile toward the right, or its first toward the left.
        /// </summary>
        public ValueTileBase GetClosestCompareTile(ValueTileBase tile, LinkTileSide side)
        {
            TileLine line = GetCompareLine(tile);
            if (line == null || line.list.Count == 0) return null;
            return side == LinkTileSide.Right ? line.list[line.list.Count - 1] : line.list[0];
        }

        /// <summary>
        /// Starts the group with the link's target, then adds the tile; place puts the tile where the link says.
        /// </summary>
        public void Init(ValueTileBase tile, LinkTarget linkTarget, bool place)
        {
            TileLines.Clear();
            var line = new TileLine();
            line.list.Add(linkTarget.tile);
            TileLines.Add(line);
            linkTarget.tile.SetGroup(this);
            Attach(tile, linkTarget, place);
        }

        public void AddTile(ValueTileBase tile, LinkTarget linkTarget)
        {
            Attach(tile, linkTarget, true);
        }

        private void Attach(ValueTileBase tile, LinkTarget linkTarget, bool place)
        {
            ValueTileBase target = linkTarget.tile;
            int index = LineIndex(target);
            TileLine line = TileLines[index];
            float width = tile is ValueBracket ? linkTarget.sizeX : tile.SizeDelta.x;
            Vector2 position;

            switch (linkTarget.linkSide)
            {
                case LinkTileSide.Left:
                    line.list.Insert(line.list.IndexOf(target) + 1, tile);
                    target.LinkTile(LinkTileSide.Right, tile);
                    position = new Vector2(target.RightPoint.x + width / 2, target.AnchorPos.y);
                    break;
                case LinkTileSide.Right:
                    line.list.Insert(line.list.IndexOf(target), tile);
                    tile.LinkTile(LinkTileSide.Right, target);
                    position = new Vector2(target.LeftPoint.x - width / 2, target.AnchorPos.y);
                    break;
                default:
                    // The dragged tile's top meets the target's bottom (Top sides: it goes under), or its bottom the
                    // target's top (Bottom sides: it goes over).
                    bool above = linkTarget.linkSide == LinkTileSide.Bottom || linkTarget.linkSide == LinkTileSide.BottomLeft || linkTarget.linkSide == LinkTileSide.BottomRight;
                    bool fromLeft = linkTarget.linkSide != LinkTileSide.TopRight && linkTarget.linkSide != LinkTileSide.BottomRight;
                    var newLine = new TileLine();
                    newLine.list.Add(tile);
                    TileLines.Insert(above ? index : index + 1, newLine);
                    float height = (target.SizeDelta.y + tile.SizeDelta.y) / 2;
                    position = new Vector2(linkTarget.startPointX + (fromLeft ? width : -width) / 2,
                        target.AnchorPos.y + (above ? height : -height));
                    break;
            }

            tile.SetGroup(this);
            if (place) tile.Place(position, width);
        }

        public void RemoveTile(ValueTileBase tile)
        {
            foreach (TileLine line in TileLines) line.list.Remove(tile);
            TileLines.RemoveAll(l => l.list.Count == 0);
        }

        /// <summary>
        /// A group left with one tile or none lets it go and goes away.
        /// </summary>
        public void AutoDetroy()
        {
            int count = 0;
            foreach (TileLine line in TileLines) count += line.list.Count;
            if (count > 1) return;

            foreach (TileLine line in TileLines)
                foreach (ValueTileBase tile in line.list)
                    tile.SetGroup(null);
            TileLines.Clear();
            Destroy(gameObject);
        }

        /// <summary>
        /// Puts the cut halves in place of the tile, linked to each other and to the tile's neighbours.
        /// </summary>
        public void Slice(ValueTile tile, ValueTile[] newTiles)
        {
            TileLine line = GetLine(tile);
            ValueTileBase left = tile.GetLinkedTile(LinkTileSide.Left);
            ValueTileBase right = tile.GetLinkedTile(LinkTileSide.Right);
            tile.RemoveLinkedTile(LinkTileSide.Left);
            tile.RemoveLinkedTile(LinkTileSide.Right);

            int index = line.list.IndexOf(tile);
            line.list.RemoveAt(index);
            line.list.InsertRange(index, newTiles);
            for (int i = 0; i < newTiles.Length; i++)
            {
                newTiles[i].SetGroup(this);
                if (i > 0) newTiles[i - 1].LinkTile(LinkTileSide.Right, newTiles[i]);
            }
            if (left != null) left.LinkTile(LinkTileSide.Right, newTiles[0]);
            if (right != null) newTiles[newTiles.Length - 1].LinkTile(LinkTileSide.Right, right);
        }

        /// <summary>
        /// Puts the bracket of a cut tile over the tile's first part, on a line of its own, totalling that part.
        /// </summary>
        public void AddTileStaticFracion(ValueTile tile, ValueBracket bracket)
        {
            if (tile.CurrentGroup == null)
            {
                var line = new TileLine();
                line.list.Add(tile);
                TileLines.Add(line);
                tile.SetGroup(this);
            }

            var link = new LinkTarget();
            link.ApplySizes(tile, LinkTileSide.BottomLeft);
            link.sizeX = tile.FractionSize;
            Attach(bracket, link, true);
            bracket.SetCompareSide(LinkTileSide.BottomLeft);

            List<ValueTileBase> compared = GetCompareLine(bracket).list;
            int part = 0;
            foreach (ValueTileBase t in compared)
            {
                if (t == tile) break;
                part += Mathf.Max(1, t.ModelVar.Multiplicator);
            }
            bracket.TileRef.ApplyValue(compared, part, part, AlignTileMode.Fraction);
        }

        private void OnMouseUpAsButton()
        {
            onClickedAction?.Invoke(this);
        }
    }
}
