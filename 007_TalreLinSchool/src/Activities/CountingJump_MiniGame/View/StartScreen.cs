/*
 * At wake, wires each listed button to raise PlayerCountChoice with its one-based position in the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CountingJump_MiniGame.View
{
    /// <summary>The start screen: one button per player count (1, 2, 3, in order).</summary>
    public class StartScreen : MonoBehaviour
    {
        public event Action<int> PlayerCountChoice;

        [SerializeField] private List<Button> playerCountButtons = new List<Button>();

        private void Awake()
        {
            for (int i = 0; i < playerCountButtons.Count; i++)
            {
                // A fresh local per iteration gives each listener its own count; capturing i would
                // give every button the same value.
                int playerCount = i + 1;
                playerCountButtons[i].onClick.AddListener(() => PlayerCountChoice?.Invoke(playerCount));
            }
        }
    }
}
