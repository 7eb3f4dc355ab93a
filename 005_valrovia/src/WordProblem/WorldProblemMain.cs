/*
 * Manages the tiles, brackets and groups of a word-problem board. It spawns each of them through
 * the injection container, keeps the list of registered tiles, and keeps tiles that share a
 * variable name in step on value and color. During a drag, DragTile detaches the tile from its
 * group, GetClosestTile finds the nearest link point on another tile, and ShowLinkGhost previews
 * the link with one of the ghost objects. When the drag ends, linkTile reads the state the last
 * drag step left in canLinkToSide, linkTarget and lastTileGroup to join the tile to a group and
 * possibly apply values. Clicks open either the tile editor or the group editor, never both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.WordProblem.WordProblemSolver;
using UnityEngine;
using Zenject;

namespace VALROVIA.WordProblem
{
    public class WorldProblemMain : MonoBehaviour
    {
        private SoundMain soundMain;
        
        [Inject(Optional = true)]
        private Settings settings = null;
        
        [Inject] private DiContainer injector;
        
        /// <summary>
        /// Ghosts are used in rotation. ghostIndex points at the one currently showing the preview.
        /// </summary>
        [SerializeField] private LinkTileGhost[] linkTileGhosts;
        private int ghostIndex = 0;
        
        [SerializeField] private TileValueEditor tileEditor;
        [SerializeField] private TileGroupEditor groupEditor;

        [SerializeField] private Transform tileParent;
        [SerializeField] private Transform tileGroupParent;

        /// <summary>
        /// Largest distance, in the same units as the tile points, at which a dragged tile still
        /// snaps to a link point.
        /// </summary>
        [SerializeField] private float linkDist = 60;
        /// <summary>
        /// Written by GetClosestTile and read by DragTile and ShowLinkGhost in the same drag step.
        /// The side belongs to the dragged tile, so Left means its left point is near the other
        /// tile's right point.
        /// </summary>
        private LinkTileSide linkClosestSide;
        private int linkClosestPart;
        private float linkClosestDist;
        
        /// <summary>
        /// Single shared link target, reused across drags and overwritten by ApplySizes and the
        /// Link* helpers.
        /// </summary>
        private LinkTarget linkTarget = new LinkTarget();
        
        public List<ValueTileBase> TileList { get; private set; }
        public bool ShowResult { get; private set; }

        private void Awake()
        {
            TileList = new List<ValueTileBase>();
            
            soundMain = GetComponent<SoundMain>();
        }
        
        public void HideAllEditor()
        {
            tileEditor.Hide(null);
            groupEditor.Hide();
        }

        void ShowTileEditor(ValueTileBase tile)
        {
            tileEditor.Show(tile);
            groupEditor.Hide();
        }

        /// <summary>
        /// Opening one editor always hides the other, so these helpers show at most one at a time.
        /// </summary>
        void ShowGroupEditor(ValueTileGroup group)
        {
            groupEditor.Show(group);
            tileEditor.Hide(null);
        }
        
        /// <summary>
        /// Stores the flag so the UI can toggle it, and pushes it to every tile currently in
        /// TileList.
        /// </summary>
        public void SetShowResult(bool b)
        {
            ShowResult = b;
            
            foreach (var v in TileList)
            {
                v.ShowTileResult(b);
            }
        }
        
        /// <summary>
        /// Instantiating through the container lets the prefab receive its injected fields.
        /// SetParent with false keeps the prefab's local layout under tileParent. Every handler
        /// added here except onInitFractionBracket is removed again in RemoveTile.
        /// </summary>
        public ValueTile SpawnTile()
        {
            ValueTile tile = injector.InstantiatePrefabForComponent<ValueTile>(settings.tilePrefab);
            tile.transform.SetParent(tileParent, false);
            
            tile.onMoveAction += DragTile;

            StartCoroutine(AddOpenEditorActionCoroutine(tile));
            
            tile.OnValueChange += SetTileValues;
            tile.OnNameChange += SetTileValueByName;
            tile.onChangeColorAction += SetValueTileColor;
            
            tile.onMoveEndAction += linkTile;
            tile.onDestroyAction += RemoveTile;
            
            tile.onInitFractionBracket += InitTileFractionBracket;
            
            AddTile(tile);
            
            return tile;
        }

        /// <summary>
        /// Same wiring as SpawnTile except the value, name, color and fraction events, which a
        /// bracket does not hook into.
        /// </summary>
        public ValueBracket SpawnBracket()
        {
            ValueBracket bracket = injector.InstantiatePrefabForComponent<ValueBracket>(settings.bracketPrefab);
            bracket.transform.SetParent(tileParent, false);
            
            bracket.onMoveAction += DragTile;

            StartCoroutine(AddOpenEditorActionCoroutine(bracket));
            
            bracket.onMoveEndAction += linkTile;
            bracket.onDestroyAction += RemoveTile;
            
            AddTile(bracket);
            
            return bracket;
        }
        
        /// <summary>
        /// The click handler is attached only after 0.1 seconds, so clicks on a freshly spawned
        /// tile do not open the editor during that time.
        /// </summary>
        IEnumerator AddOpenEditorActionCoroutine(ValueTileBase tile)
        {
            yield return new WaitForSeconds(0.1f);
            tile.onClickedAction += ShowTileEditor;
        }

        /// <summary>
        /// Groups are not added to TileList. Only their click event is wired, to open the group
        /// editor.
        /// </summary>
        public ValueTileGroup SpawnTileGroup()
        {
            ValueTileGroup group = injector.InstantiatePrefabForComponent<ValueTileGroup>(settings.tileGroupPrefab);
            group.transform.SetParent(tileGroupParent, false);
            
            group.onClickedAction += ShowGroupEditor;
            return group;
        }
        
        /// <summary>
        /// Pushes the changed tile's model variable to every other tile with the same name. Tiles
        /// with an empty name are never synced.
        /// </summary>
        void SetTileValues(ValueTileBase _tile)
        {
            if (string.IsNullOrEmpty(_tile.ModelVar.Name)) return;
            
            foreach (ValueTileBase t in TileList)
            {
                if (t != _tile && t.ModelVar.Name == _tile.ModelVar.Name)
                {
                    t.ApplyModelVariable(_tile.ModelVar);
                }
            }
        }
        
        /// <summary>
        /// Pull direction: a renamed tile copies the variable and color of the first other tile
        /// already using that name, then stops. If no tile matches, nothing changes.
        /// </summary>
        void SetTileValueByName(ValueTileBase _tile)
        {
            if (string.IsNullOrEmpty(_tile.ModelVar.Name)) return;
            
            foreach (ValueTileBase t in TileList)
            {
                if (t != _tile && t.ModelVar.Name == _tile.ModelVar.Name)
                {
                    _tile.ApplyModelVariable(t.ModelVar);
                    _tile.ApplyColor(t.CurrentColor);
                    return;
                }
            }
            
        }
        
        /// <summary>
        /// Pushes the changed tile's color to all other tiles sharing its name, matching the push
        /// in SetTileValues.
        /// </summary>
        void SetValueTileColor(ValueTileBase _tile)
        {
            if (string.IsNullOrEmpty(_tile.ModelVar.Name)) return;
            
            foreach (ValueTileBase t in TileList)
            {
                if (t != _tile && t.ModelVar.Name == _tile.ModelVar.Name)
                {
                    t.ApplyColor(_tile.CurrentColor);
                }
            }
        }
        
        /// <summary>
        /// Group the dragged tile was detached from during the current drag. It is null between
        /// drags and is cleared in linkTile.
        /// </summary>
        private ValueTileGroup lastTileGroup;
        /// <summary>
        /// Called on every drag event but acts at most once per drag. Once lastTileGroup is set, or
        /// if the tile has no group, it returns at once. It unlinks both neighbours before removing
        /// the tile from its group.
        /// </summary>
        void StartMoveTile(ValueTileBase _tile)
        {
            if (lastTileGroup != null || _tile.CurrentGroup == null) return;

            _tile.RemoveLinkedTile(LinkTileSide.Left);
            _tile.RemoveLinkedTile(LinkTileSide.Right);
            
            lastTileGroup = _tile.CurrentGroup;
            lastTileGroup.RemoveTile(_tile);
            _tile.SetGroup(null);
        }

        /// <summary>
        /// One drag step. When no tile is close enough, or the closest tile refuses the opposite
        /// side, it clears canLinkToSide and hides the ghost. If the target tile, side and part
        /// match the previous step, it returns early so the ghost is not redrawn on every move.
        /// </summary>
        void DragTile(ValueTileBase _tile)
        {
            StartMoveTile(_tile);
            
            ValueTileBase closest = GetClosestTile(_tile);
            if (closest == null || linkClosestDist > linkDist || !closest.CanLinkWithSide(linkClosestSide.Invert()))
            {
                canLinkToSide = false;
                
                linkTarget.Refresh();
                linkTileGhosts[ghostIndex].Hide();

                return;
            }
            
            if (linkTarget.tile == closest && linkTarget.linkSide == linkClosestSide && linkTarget.part == linkClosestPart)
                return;
            
            linkTarget.ApplySizes(closest, linkClosestSide, linkClosestPart);
            
            ShowLinkGhost(_tile);
        }
        
        private bool canLinkToSide;
        private bool canApplyValue;
        /// <summary>
        /// Hides the current ghost and advances to the next one modulo the array length: with three
        /// ghosts the index runs 0, 1, 2, 0. It then decides canLinkToSide and the ghost width for
        /// the chosen side.
        /// </summary>
        void ShowLinkGhost(ValueTileBase _tile)
        {
            linkTileGhosts[ghostIndex].Hide();
            ghostIndex = (ghostIndex + 1) % linkTileGhosts.Length;
            
            ValueTileBase closest = linkTarget.tile;
            
            // Default ghost width is the dragged tile's width. The branches below may replace it.
            linkTarget.sizeX = _tile.SizeDelta.x;

            // For Left and Right links, canLinkToSide starts true and only the bracket helper can
            // turn it false. The ghost is shown either way, with the flag passed along.
            if (linkTarget.linkSide == LinkTileSide.Left || linkTarget.linkSide == LinkTileSide.Right)
            {
                canLinkToSide = true;
                
                if (_tile is ValueBracket)
                {
                    LinkBrackeToLRSide(_tile as ValueBracket, closest);
                }
                
                linkTileGhosts[ghostIndex].Show(_tile, new Vector2(linkTarget.startPointX, closest.AnchorPos.y), 
                    new Vector2(linkTarget.sizeX, closest.SizeDelta.y), linkClosestSide, canLinkToSide);
                return;
            }
            else
            {
                // For a group with several lines, a Top link is allowed only against the first
                // line and a Bottom link only against the other line. The new piece must not
                // overlap the compare line's horizontal span.
                if (closest.CurrentGroup != null && closest.CurrentGroup.TileLines.Count > 1)
                {
                    ValueTileGroup group = closest.CurrentGroup;
                
                    bool? first = group.IsFirstLine(closest);

                    if (linkClosestSide == LinkTileSide.TopLeft || linkClosestSide == LinkTileSide.TopRight)
                    {
                        canLinkToSide = first.Value;
                    }
                    else
                    {
                        canLinkToSide = !first.Value;
                    }

                    if (canLinkToSide)
                    {
                        List<ValueTileBase> list = group.GetCompareLine(closest).list;
                        
                        float firstPointX = list[0].LeftPoint.x;
                        float lastPointX = list[list.Count - 1].RightPoint.x;
                        
                        // For a tile, the would-be span comes from the start point and the tile
                        // width. Example: a compare line spanning 100 to 300, a TopLeft start at
                        // 250 and width 80 give 250 to 330, which overlaps, so sizeX becomes 0 and
                        // the link is refused.
                        if (_tile is ValueTile)
                        {
                            float startPoint = linkClosestSide == LinkTileSide.TopLeft || linkClosestSide == LinkTileSide.BottomLeft ? 
                                linkTarget.startPointX : linkTarget.startPointX - _tile.SizeDelta.x;
                            float endPoint = linkClosestSide == LinkTileSide.TopRight || linkClosestSide == LinkTileSide.BottomRight ? 
                                linkTarget.startPointX : linkTarget.startPointX + _tile.SizeDelta.x;

                            if (endPoint > firstPointX && startPoint < lastPointX) 
                                linkTarget.sizeX = 0;
                        }
                        else
                        {
                            // For a bracket, a start point strictly inside the span gives 0. A
                            // target lying wholly outside the span takes the target's width.
                            // Otherwise the width is the gap between the start point and the near
                            // edge of the span.
                            if (linkTarget.startPointX > firstPointX && linkTarget.startPointX < lastPointX)
                            {
                                linkTarget.sizeX = 0;
                            }
                            else if (linkTarget.tile.LeftPoint.x >= lastPointX || linkTarget.tile.RightPoint.x <= firstPointX)
                            {
                                linkTarget.sizeX = linkTarget.tile.SizeDelta.x;
                            }
                            else
                            {
                                if (linkClosestSide == LinkTileSide.TopLeft || linkClosestSide == LinkTileSide.BottomLeft)
                                {
                                    linkTarget.sizeX = firstPointX - linkTarget.startPointX;
                                }
                                else
                                {
                                    linkTarget.sizeX = linkTarget.startPointX - lastPointX;
                                }
                            }
                            
                            linkTarget.sizeX = Mathf.Abs(linkTarget.sizeX);
                        }
                        
                        // Any resulting width under 25 refuses the link. The ghost stays hidden,
                        // because the previous one was already hidden above.
                        if (linkTarget.sizeX < 25)
                        {
                            canLinkToSide = false;
                            return;
                        }
                    }
                }
                else
                {
                    // With no group, or a group of one line, a top or bottom link is always
                    // accepted, and a bracket first aligns to the target's tiles.
                    if (_tile is ValueBracket)
                    {
                        LinkBracketToTBSide(_tile as ValueBracket, closest);
                    }
                    
                    canLinkToSide = true;
                }
            }
            
            linkTileGhosts[ghostIndex].Show(_tile, new Vector2(linkTarget.startPointX, closest.AnchorPos.y), 
                new Vector2(linkTarget.sizeX, closest.SizeDelta.y), linkClosestSide, canLinkToSide);
            
            // A bracket records which side it compares against, so linkTile and later value
            // application see the final side.
            if (_tile is ValueBracket) (_tile as ValueBracket).SetCompareSide(linkClosestSide);
        }

        /// <summary>
        /// Side links for brackets only matter inside a group. A bracket next to a first-line tile
        /// compares Bottom, otherwise Top, and nothing is set if IsFirstLine gives null.
        /// </summary>
        void LinkBrackeToLRSide(ValueBracket bracket, ValueTileBase closest)
        {
            if (closest.CurrentGroup == null) return;
            
            ValueTileGroup group = closest.CurrentGroup;
            
            bool? first = group.IsFirstLine(closest);
            if (first != null)
            {
                LinkTileSide compareSide = first.Value ? LinkTileSide.Bottom : LinkTileSide.Top;
                bracket.SetCompareSide(compareSide);
            }

            ValueTileBase compareTile = group.GetClosestCompareTile(closest, linkTarget.linkSide.Invert());
            if (compareTile != null)
            {
                // Width is measured between matching edges of the target and its compare tile.
                // Example: target right edge 400 and compare tile right edge 320 give 80, enough
                // to pass the 25 limit.
                linkTarget.sizeX = linkTarget.linkSide == LinkTileSide.Left ? 
                    closest.RightPoint.x - compareTile.RightPoint.x : compareTile.LeftPoint.x - closest.LeftPoint.x;
                linkTarget.sizeX = Mathf.Abs(linkTarget.sizeX);

                if (linkTarget.sizeX < 25)
                {
                    canLinkToSide = false;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Applies only when the target has no group or a single line. It marks the link for value
        /// application, then chooses between aligning to whole tiles and aligning to fraction
        /// parts.
        /// </summary>
        void LinkBracketToTBSide(ValueBracket bracket, ValueTileBase closest)
        {
            ValueTileGroup group = closest.CurrentGroup;
            if (group != null && group.TileLines.Count > 1) return;
            
            linkTarget.canApplyValue = true;
            
            TileAlignUtility.AlignToTiles(bracket, closest,
                out linkTarget.LinkStartIndex, out linkTarget.LinkEndIndex, out linkTarget.sizeX,
                out float leftPointX, out float rightPointX);

            TileAlignUtility.AlignToFraction(bracket, closest,
                out int compareStart,
                out int endCompare,
                out float fractionSize,
                out float fractionLeftX,
                out float fractionRightX);
            
            LinkTileSide linkSide = linkTarget.linkSide;
            // The fraction alignment replaces the tile alignment when, for left sides, its right
            // edge ends before the tile alignment's right edge, or, for right sides, its left edge
            // starts before the tile alignment's left edge.
            if (
                ((linkSide == LinkTileSide.TopLeft || linkSide == LinkTileSide.BottomLeft) && fractionRightX < rightPointX)
                ||
                ((linkSide == LinkTileSide.TopRight || linkSide == LinkTileSide.BottomRight) && fractionLeftX < leftPointX)
            )
            {
                linkTarget.part = 0;
                linkTarget.sizeX = fractionSize;
                linkTarget.LinkStartIndex = compareStart;
                linkTarget.LinkEndIndex = endCompare;

                linkTarget.alignMode = AlignTileMode.Fraction;
            }
        }

        /// <summary>
        /// Measures every other tile's side points and, for each fraction part, its corner and
        /// centre points, then keeps the smallest distance. Ties keep the first candidate found.
        /// With fewer than two tiles it returns null and leaves the linkClosest fields unchanged.
        /// </summary>
        ValueTileBase GetClosestTile(ValueTileBase _tileToLink)
        {
            if (TileList.Count < 2) return null;
            
            ValueTileBase closestTile = null;
            LinkTileSide side = LinkTileSide.Left;
            float closestDist = float.MaxValue;
            int closestPart = 0;

            foreach (ValueTileBase _tile in TileList)
            {
                if (_tile == _tileToLink) continue;

                List<distObject> pointList = new List<distObject>();

                pointList.Add(new distObject(Vector2.Distance(_tileToLink.LeftPoint, _tile.RightPoint), LinkTileSide.Left, 0));
                pointList.Add(new distObject(Vector2.Distance(_tileToLink.RightPoint, _tile.LeftPoint), LinkTileSide.Right, 0));
                
                // Clamp with a minimum of 1 makes sure at least one part is checked, even when
                // Multiplicator is 0 or negative.
                int multi = Mathf.Clamp(_tile.ModelVar.Multiplicator, 1, _tile.ModelVar.Multiplicator);
                for (int i = 0; i < multi; i++)
                {
                    // Part i is offset by i fraction widths inward from each edge. Example: left
                    // edge 0, FractionSize 50 and Multiplicator 3 give left candidates at 0, 50
                    // and 100.
                    float fLeftPointX = _tile.LeftPoint.x + _tile.FractionSize * i;
                    float fRightPointX = _tile.RightPoint.x - _tile.FractionSize * i;
                    
                    pointList.Add(new distObject(Vector2.Distance(new Vector2(_tileToLink.LeftPoint.x, _tileToLink.TopPoint.y), 
                        new Vector2(fLeftPointX, _tile.BottomPoint.y)), LinkTileSide.TopLeft, i));
                    
                    pointList.Add(new distObject(Vector2.Distance(_tileToLink.TopPoint, _tile.BottomPoint), LinkTileSide.TopLeft, i));
                
                    pointList.Add(new distObject(Vector2.Distance(new Vector2(_tileToLink.RightPoint.x, _tileToLink.TopPoint.y), 
                        new Vector2(fRightPointX, _tile.BottomPoint.y)), LinkTileSide.TopRight, i));
                    
                    pointList.Add(new distObject(Vector2.Distance(new Vector2(_tileToLink.LeftPoint.x, _tileToLink.BottomPoint.y), 
                        new Vector2(fLeftPointX, _tile.TopPoint.y)), LinkTileSide.BottomLeft, i));
                    
                    pointList.Add(new distObject(Vector2.Distance(_tileToLink.BottomPoint, _tile.TopPoint), LinkTileSide.BottomLeft, i));
                
                    pointList.Add(new distObject(Vector2.Distance(new Vector2(_tileToLink.RightPoint.x, _tileToLink.BottomPoint.y), 
                        new Vector2(fRightPointX, _tile.TopPoint.y)), LinkTileSide.BottomRight, i));
                }

                for (int i = 0; i < pointList.Count; i++)
                {
                    distObject current = pointList.ElementAt(i);
                    if (current.distance < closestDist)
                    {
                        closestTile = _tile;
                        closestDist = current.distance;
                        side = current.linkSide;
                        closestPart = current.part;
                    }
                }
            }

            linkClosestDist = closestDist;
            linkClosestSide = side;
            linkClosestPart = closestPart;

            return closestTile;
        }

        /// <summary>
        /// Runs when a drag ends and relies on canLinkToSide and linkTarget from the last DragTile
        /// step. A refused link only tells the abandoned group to AutoDetroy.
        /// </summary>
        void linkTile(ValueTileBase _tile)
        {
            //hide link ghost
            foreach (LinkTileGhost ghost in linkTileGhosts) ghost.Hide();
   
            if (!canLinkToSide)
            {
                if (lastTileGroup != null)
                {
                    lastTileGroup.AutoDetroy();
                    lastTileGroup = null;
                }
                
                return;
            }

            ValueTileBase closestTile = linkTarget.tile;

            // Joins the target's existing group. When the target has none, a new group is spawned
            // and initialised with the dragged tile and the target.
            if (closestTile.CurrentGroup != null)
            {
                closestTile.CurrentGroup.AddTile(_tile, linkTarget);
            }
            else
            {
                ValueTileGroup group = SpawnTileGroup();
                group.Init(_tile, linkTarget, true);
            }
            
            // The group the tile left is given AutoDetroy only after the new link is made, and is
            // then cleared so the next drag can detach again.
            if (lastTileGroup != null)
            {
                lastTileGroup.AutoDetroy();
                lastTileGroup = null;
            }
            
            soundMain.Play(soundMain.linkClip);
            
            TileApplyValue(_tile);
        }
        
        /// <summary>
        /// Runs only when linkTarget.canApplyValue is set. It reads the tile's group, so it depends
        /// on the link above having given the tile a group.
        /// </summary>
        void TileApplyValue(ValueTileBase _tile)
        {
            if (!linkTarget.canApplyValue) return;
            
            TileLine line = _tile.CurrentGroup.GetCompareLine(_tile);
            if (line != null) _tile.TileRef.ApplyValue(line.list, linkTarget.LinkStartIndex, linkTarget.LinkEndIndex, linkTarget.alignMode);
        }

        /// <summary>
        /// Duplicates are ignored, so a tile is listed at most once.
        /// </summary>
        public void AddTile(ValueTileBase _tile)
        {
            if (!TileList.Contains(_tile))
            {
                TileList.Add(_tile);
            }
        }

        /// <summary>
        /// Unhooks the handlers attached in SpawnTile. Removing a handler that was never added,
        /// such as the delayed click handler, does nothing.
        /// </summary>
        public void RemoveTile(ValueTileBase tile)
        {
            if (TileList.Contains(tile))
            {
                TileList.Remove(tile);
            }
            
            tile.onMoveAction -= DragTile;
            tile.onClickedAction -= ShowTileEditor;
            tile.OnValueChange -= SetTileValues;
            tile.OnNameChange -= SetTileValueByName;
            tile.onChangeColorAction -= SetValueTileColor;
            tile.onMoveEndAction -= linkTile;
            tile.onDestroyAction -= RemoveTile;
        }

        /// <summary>
        /// Spawns a bracket for the tile's fraction, reuses the tile's group or spawns a new one,
        /// and registers both with it.
        /// </summary>
        private void InitTileFractionBracket(ValueTile tile)
        {
            ValueBracket bracket = SpawnBracket();
            tile.SetupFractionBracket(bracket);
            
            ValueTileGroup group = tile.CurrentGroup;
            if (group == null) group = SpawnTileGroup();
            
            group.AddTileStaticFracion(tile, bracket);
        }
        
        /// <summary>
        /// Prefabs for the three spawn methods, supplied by the container when bound.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public ValueTile tilePrefab;
            public ValueBracket bracketPrefab;
            public ValueTileGroup tileGroupPrefab;
        }
    }
}
