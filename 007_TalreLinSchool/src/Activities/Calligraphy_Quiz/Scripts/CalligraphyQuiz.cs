using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Utilities;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// The calligraphy quiz: each question is a level of its config (InfoLevel), whose deck (DeckMgr, its cards made by
    /// CardMgr in the level's layout) is dealt into the cards' container and whose walls DecorumManager decorates. A deck
    /// ended with every card written is a right answer and the next level's deck is dealt; a deck with a failed card is a
    /// wrong answer, and the quiz moves back by the config's Back.
    /// </summary>
    public class CalligraphyQuiz : ActivityQuizController<CalligraphyQuizConfig>
    {
        [SerializeField] private RectTransform m_Cards;
        [SerializeField] private RectTransform m_Walls;
        [SerializeField] private GameObject m_DrawPrefab;
        [SerializeField] private GameObject m_ValuableContainerPrefab;
        [SerializeField] private Color m_CardColor = Color.white;
        [SerializeField] private Sprite m_CardBackground;
        [SerializeField] private Sprite m_CardBackgroundWrong;
        [SerializeField] private Sprite m_WallBackground;
        [SerializeField] private int m_NumberOfTries = 3;
        [SerializeField] private ColorBundle m_DigitColors;

        [Inject] private Core.Valuables.Scripts.ValueableBk valuableBank;

        private DeckMgr deck;

        public override void ComputeConfig(CalligraphyQuizConfig config)
        {
            base.ComputeConfig(config);
            var level = new InfoLevel(config, separators);
            var layout = new LayoutMgr(level.m_Layout);
            deck?.Clear();
            var decorum = new DecorumManager(m_Walls, layout, m_WallBackground, m_DigitColors, valuableBank, instantiator, m_ValuableContainerPrefab);
            deck = new DeckMgr(new CardMgr(m_DrawPrefab, m_CardColor, m_CardBackground, m_CardBackgroundWrong, m_NumberOfTries, instantiator), layout, decorum);
            deck.EndDrawDeckEvent += OnDeckEnd;
            decorum.ReinitDecorum(level.m_NumberTarget, level.m_Tips);
            deck.ProvideNewDeck(level, m_Cards);
            deck.Reset();
        }

        private void OnDeckEnd(bool _isSuccess)
        {
            if (!_isSuccess)
            {
                WrongAnswer();
            }
            RightAnswer();
        }
    }
}
