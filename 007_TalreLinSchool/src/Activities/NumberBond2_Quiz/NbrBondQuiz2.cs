using System.Collections.Generic;
using TalreLin.School.Core.Activities.Quiz;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.NumberBond2_Quiz
{
    /// <summary>
    /// The number-bond quiz: a whole split into two parts, one of the three numbers hidden ("?"), found by writing it.
    /// The whole is Value, or drawn between RValueMin and RValueMax; the left part is ValueL, or the whole cut at a
    /// share drawn between RValueCutMin and RValueCutMax. In Mode the missing number is the right part, otherwise the
    /// whole. The bond's equations (and, with ShowSubtraction, its subtractions) are shown; touching one hides it.
    /// </summary>
    public class NbrBondQuiz2 : ActivityQuizController<NumberBond2QuizConfig>
    {
        [SerializeField]
        private Text m_Whole;
        [SerializeField]
        private Text m_Left;
        [SerializeField]
        private Text m_Right;
        [SerializeField]
        private List<TextMesh> m_Equations = new List<TextMesh>();
        [SerializeField]
        private InputField m_Answer;
        [SerializeField]
        private Button m_Validate;

        private int m_Missing;

        protected override void Awake()
        {
            base.Awake();
            m_Validate.onClick.AddListener(Validate);
        }

        public override void ComputeConfig(NumberBond2QuizConfig config)
        {
            base.ComputeConfig(config);
            int whole = config.Value >= 0 ? config.Value : Random.Range(config.RValueMin, config.RValueMax + 1);
            int left = config.ValueL >= 0 ? config.ValueL : Mathf.RoundToInt(whole * Random.Range(config.RValueCutMin, config.RValueCutMax));
            int right = whole - left;
            m_Missing = config.Mode ? right : whole;
            string shownWhole = config.Mode ? whole.ToString() : "?";
            string shownRight = config.Mode ? "?" : right.ToString();
            m_Whole.text = shownWhole;
            m_Left.text = left.ToString();
            m_Right.text = shownRight;
            m_Equations[0].text = left + " + " + shownRight + " = " + shownWhole;
            m_Equations[1].text = shownRight + " + " + left + " = " + shownWhole;
            m_Equations[2].text = shownWhole + " - " + left + " = " + shownRight;
            m_Equations[3].text = shownWhole + " - " + shownRight + " = " + left;
            for (int i = 0; i < m_Equations.Count; i++)
            {
                m_Equations[i].gameObject.SetActive(i < 2 || config.ShowSubtraction);
            }
            m_Answer.text = "";
        }

        public void EventHideEquation(int which)
        {
            m_Equations[which].gameObject.SetActive(false);
        }

        private void Validate()
        {
            bool right = int.TryParse(m_Answer.text, out int written) && written == m_Missing;
            m_Answer.text = "";
            if (right)
                RightAnswer();
            else
                WrongAnswer();
        }
    }
}
