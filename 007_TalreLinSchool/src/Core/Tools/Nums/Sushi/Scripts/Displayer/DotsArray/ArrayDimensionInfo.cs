using System;
using TMPro;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray
{
    /// <summary>
    /// The dimension label of a sushi's array: its size follows the sushi's (Multiplicand by Multiplier), and its auto
    /// sizers on the same object are told of each change.
    /// </summary>
    public class ArrayDimensionInfo : valrovia.ViewSystem.View, IArrayDimensionInfo
    {
        [SerializeField] private Sushi sushi;
        [SerializeField] private TextMeshPro text;

        private Vector2Int arraySize;

        public event Action<IArrayDimensionInfo> onArraySizeChange;

        public DotsArray.DotsArrayDimensionAnchor Anchor { get; set; }
        public Vector2 Offset { get; set; }

        public Vector2Int ArraySize
        {
            get { return arraySize; }
            set
            {
                arraySize = value;
                onArraySizeChange?.Invoke(this);
            }
        }

        private void Awake()
        {
            arraySize = new Vector2Int(sushi.Multiplicand, sushi.Multiplier);
            sushi.OnValueChange += OnValueChange;
        }

        private void OnValueChange(int multiplicand, int multiplier)
        {
            ArraySize = new Vector2Int(multiplicand, multiplier);
        }

        private void OnDestroy()
        {
            if (sushi)
            {
                sushi.OnValueChange -= OnValueChange;
            }
        }

        public string GetText()
        {
            return text.text;
        }

        public void SetText(string text)
        {
            this.text.text = text;
        }

        public void SetTextColor(Color color)
        {
            text.color = color;
        }
    }
}
