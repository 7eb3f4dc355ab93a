/*
 * Toggles the board's result display when the solver button is clicked, using the WorldProblemMain
 * found at Start, and tints the button green while results are shown and gray otherwise.
 */
using TalreLin.WordProblem.WordProblemSolver;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.WordProblem
{
    public class WorldProblemUI : MonoBehaviour
    {
        private WorldProblemMain main;
        
        [SerializeField] private Button solverButton;

        private void Start()
        {
            main = FindObjectOfType<WorldProblemMain>();
            solverButton.onClick.AddListener(OnClickSetShowFormula);
        }

        private void OnClickSetShowFormula()
        {
            main.SetShowResult(!main.ShowResult);
            solverButton.image.color = main.ShowResult ? new Color(0, 0.9f, 0) : Color.gray;
        }
    }
}
