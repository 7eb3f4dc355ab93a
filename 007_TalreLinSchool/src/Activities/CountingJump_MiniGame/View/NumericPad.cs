using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.View
{
    /// <summary>
    /// A player's pad of jump sizes (a grid of number buttons, "ButtonN"), tinted with the player's colour.
    /// </summary>
    [RequireComponent(typeof(GridLayoutGroup))]
    public class NumericPad : MonoBehaviour
    {
        public event Action<NumericPad, int> onNumberClick;

        [SerializeField] private Button buttonPrefab;

        private readonly List<Button> buttons = new List<Button>();

        public Color color
        {
            set { buttons.ForEach(b => b.GetComponent<Image>().color = value); }
        }

        /// <summary>One button per jump from min to max; 0 (no jump) only on a pad with negative numbers.</summary>
        public void SetValues(int min, int max, bool hasNegative)
        {
            for (int value = min; value <= max; value++)
            {
                if (value == 0 && !hasNegative)
                {
                    continue;
                }
                int number = value;
                Button button = Instantiate(buttonPrefab, transform);
                button.name = "Button" + number;
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<Text>().text = number.ToString();
                button.onClick.AddListener(() => onNumberClick?.Invoke(this, number));
                buttons.Add(button);
            }
        }

        public class Factory : PlaceholderFactory<NumericPad> { }

        public class FactoryNegative : PlaceholderFactory<NumericPad> { }
    }
}
