using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using TalreLin.Core;
using TalreLin.WordProblem.WordProblemSolver;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// A bar of the model on the board's canvas: its quantity, its colour, its label, the tiles linked on its sides and the
    /// group it belongs to. The pointer drags it; a press released where it began is a click.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class ValueTileBase : MonoBehaviour, IDraggableObject
    {
        [SerializeField] protected ShakeText label;
        [SerializeField] protected Image image;
        [SerializeField] protected BoxCollider2D hitBox;

        private RectTransform rectTransform;
        private readonly Dictionary<LinkTileSide, ValueTileBase> linkedTiles = new Dictionary<LinkTileSide, ValueTileBase>();
        private Vector2 grabOffset;
        private Vector2 grabPosition;
        private bool showResult;

        public event Action<ValueTileBase> onMoveAction;
        public event Action<ValueTileBase> onMoveEndAction;
        public event Action<ValueTileBase> onClickedAction;
        public event Action<ValueTileBase> onDestroyAction;
        public event Action<ValueTileBase> OnValueChange;
        public event Action<ValueTileBase> OnNameChange;
        public event Action<ValueTileBase> onChangeColorAction;

        public ModelVariable ModelVar { get; } = new ModelVariable();
        public TileReference TileRef { get; } = new TileReference();
        public Color CurrentColor { get; private set; } = Color.white;
        public ValueTileGroup CurrentGroup { get; private set; }

        private RectTransform Rect { get { return rectTransform != null ? rectTransform : rectTransform = GetComponent<RectTransform>(); } }

        public Vector2 SizeDelta { get { return Rect.sizeDelta; } }
        public Vector2 AnchorPos { get { return Rect.anchoredPosition; } }
        public Vector2 LeftPoint { get { return AnchorPos + new Vector2(-SizeDelta.x / 2, 0); } }
        public Vector2 RightPoint { get { return AnchorPos + new Vector2(SizeDelta.x / 2, 0); } }
        public Vector2 TopPoint { get { return AnchorPos + new Vector2(0, SizeDelta.y / 2); } }
        public Vector2 BottomPoint { get { return AnchorPos + new Vector2(0, -SizeDelta.y / 2); } }

        /// <summary>
        /// The width of one of the equal parts the tile is cut into.
        /// </summary>
        public float FractionSize { get { return SizeDelta.x / Mathf.Max(1, ModelVar.Multiplicator); } }

        /// <summary>
        /// The tile's value: its own when known, else the sum of what it spans, else what a bracket of known total over it
        /// in its group solves it to.
        /// </summary>
        public float? Result
        {
            get
            {
                if (ModelVar.Value != null) return ModelVar.Value;
                if (TileRef.HasReference) return TileRef.Value;
                if (CurrentGroup == null) return null;
                foreach (TileLine line in CurrentGroup.TileLines)
                    foreach (ValueTileBase tile in line.list)
                        if (tile.ModelVar.Value != null && tile.TileRef.Contains(this))
                            return tile.TileRef.Solve(this, tile.ModelVar.Value.Value);
                return null;
            }
        }

        protected virtual void Start()
        {
            Refresh();
        }

        public void StartMove(Vector2 position)
        {
            grabPosition = position;
            grabOffset = (Vector2)transform.position - position;
        }

        public void Move(Vector2 position)
        {
            transform.position = new Vector3(position.x + grabOffset.x, position.y + grabOffset.y, transform.position.z);
            onMoveAction?.Invoke(this);
        }

        public void EndMove()
        {
            onMoveEndAction?.Invoke(this);
            if (Vector2.Distance(grabPosition, (Vector2)transform.position - grabOffset) < 0.05f)
                onClickedAction?.Invoke(this);
        }

        /// <summary>
        /// Places and sizes the tile in its parent's space (its collider follows).
        /// </summary>
        public void Place(Vector2 anchorPos, float width)
        {
            Rect.anchoredPosition = anchorPos;
            Rect.sizeDelta = new Vector2(width, Rect.sizeDelta.y);
            hitBox.size = Rect.sizeDelta;
        }

        public void SetValue(float? value)
        {
            ModelVar.Value = value;
            Refresh();
            OnValueChange?.Invoke(this);
        }

        public void SetName(string name)
        {
            ModelVar.Name = name;
            Refresh();
            OnNameChange?.Invoke(this);
        }

        public void ShowTileResult(bool show)
        {
            showResult = show;
            Refresh();
        }

        public void ApplyModelVariable(ModelVariable variable)
        {
            ModelVar.Value = variable.Value;
            ModelVar.Multiplicator = variable.Multiplicator;
            Refresh();
        }

        public void ApplyColor(Color color)
        {
            CurrentColor = color;
            image.color = color;
        }

        /// <summary>
        /// The label: the value once results are shown (when known), else the name, else the value, else "?".
        /// </summary>
        protected void Refresh()
        {
            float? result = Result;
            string text = showResult && result != null ? Format(result.Value)
                : !string.IsNullOrEmpty(ModelVar.Name) ? ModelVar.Name
                : ModelVar.Value != null ? Format(ModelVar.Value.Value) : "?";
            label.SetText(text, showResult);
        }

        private static string Format(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        public void SetGroup(ValueTileGroup group)
        {
            CurrentGroup = group;
        }

        public ValueTileBase GetLinkedTile(LinkTileSide side)
        {
            linkedTiles.TryGetValue(side, out ValueTileBase tile);
            return tile;
        }

        /// <summary>
        /// Links the tile on this side, and this one on its facing side.
        /// </summary>
        public void LinkTile(LinkTileSide side, ValueTileBase tile)
        {
            linkedTiles[side] = tile;
            tile.linkedTiles[side.Invert()] = this;
        }

        public void RemoveLinkedTile(LinkTileSide side)
        {
            ValueTileBase tile = GetLinkedTile(side);
            if (tile == null) return;
            linkedTiles.Remove(side);
            tile.linkedTiles.Remove(side.Invert());
        }

        /// <summary>
        /// A side edge takes one tile; above and below, the group decides.
        /// </summary>
        public bool CanLinkWithSide(LinkTileSide side)
        {
            if (side == LinkTileSide.Left || side == LinkTileSide.Right)
                return GetLinkedTile(side) == null;
            return true;
        }

        public void SpawnFeedback()
        {
            transform.localScale = Vector3.one * 0.5f;
            transform.DOScale(Vector3.one, 0.2f);
        }

        protected void RaiseColorChange()
        {
            onChangeColorAction?.Invoke(this);
        }

        protected virtual void OnDestroy()
        {
            onDestroyAction?.Invoke(this);
        }
    }
}
