/*
 * Writes an integer into a text label; the property can only be set, never read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CountingJump_MiniGame.View
{
    /// <summary>The score shown on screen.</summary>
    public class ScoreView : MonoBehaviour
    {
        [SerializeField] private Text scoreText;

        public int score
        {
            set { scoreText.text = value.ToString(); }
        }
    }
}
