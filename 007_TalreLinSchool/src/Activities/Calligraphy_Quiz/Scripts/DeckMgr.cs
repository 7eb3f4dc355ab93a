/*
 * Holds the cards of one level. It creates them through CardMgr at the positions given by
 * LayoutMgr and raises EndDrawDeckEvent once every card has reported either success or failure. A
 * successful card gets its background repainted by DecorumManager, is counted, and triggers the
 * target number's sound. A failing card is only counted. Reset restarts each card and zeroes the
 * counter, and Clear destroys the cards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using Zenject;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    public class DeckMgr
    {
        public delegate void EndDrawDeckEventType ( bool _IsSuccess );
        public event EndDrawDeckEventType EndDrawDeckEvent;

        /// <summary>
        /// ProvideNewDeck appends to this list without emptying it. Clear must run first, or old
        /// cards raise the total that the finish count has to reach.
        /// </summary>
        private readonly List<ScCardBase> m_Deck = new List<ScCardBase> ( );
        /// <summary>
        /// This counts cards that have finished since the last Reset, whether they succeeded or
        /// failed.
        /// </summary>
        private int m_NumberFinished;

        private readonly CardMgr m_CardMgr;
        private readonly LayoutMgr m_LayoutMgr;
        private readonly DecorumManager mDecorumManager;

        private bool m_AtLeastOneFailed;

        public DeckMgr (CardMgr _CardMgr, LayoutMgr _LayoutMgr, DecorumManager decorumManager)
        {
            m_CardMgr = _CardMgr;
            m_LayoutMgr = _LayoutMgr;
            mDecorumManager = decorumManager;
        }

        public void ProvideNewDeck ( InfoLevel _il , RectTransform _parent )
        {
            for ( int i = 0 ; i < _il.m_CellNumber ; ++i )
            {
                // GetPlacement() and m_LCardSize must hold at least m_CellNumber entries each, or
                // the indexing throws.
                ScCardBase l_card = m_CardMgr.Create ( m_LayoutMgr.GetPlacement ( )[ i ] , _il.m_NumberTarget , _il.m_LCardLine[ i ] , _parent , _il.m_LCardSize[ i ] );
                m_Deck.Add ( l_card );
                l_card.EndDrawCardEvent += mDecorumManager.SetBGCardWithNumber;
                l_card.EndDrawCardEvent += OneSuccess;
                l_card.EndDrawCardEvent +=  _Img => NbrSoundMgr.PlayNumber(_il.m_NumberTarget,NbrSoundMgr.Option.first, null);
                l_card.EndFailCardEvent += OneFail;
            }
            // The failure flag is cleared here, but the finish counter is cleared only by Reset.
            m_AtLeastOneFailed = false;
        }

        public void Clear ( )
        {
            foreach ( var gameObj in m_Deck )
            {
                // Destroy is deferred to the end of the frame, while the list is emptied straight
                // away.
                UnityEngine.Object.Destroy ( gameObj.gameObject );
            }
            m_Deck.Clear ( );
        }

        public void Reset ( )
        {
            foreach ( var t in m_Deck )
            {
                t.Reset ( );
            }
            m_NumberFinished = 0;
        }

        public void OneSuccess ( Image _unused )
        {
            // The deck succeeds only when no card failed earlier. For example, with 3 cards
            // finishing fail, success, success, the last success fires false.
            if ( ++m_NumberFinished == m_Deck.Count )
            {
                if ( EndDrawDeckEvent != null )
                    EndDrawDeckEvent ( !m_AtLeastOneFailed );
                else
                    Debug.Log ( "EndDrawDeck empty" );
            }
        }

        /// <summary>
        /// A failure that completes the deck fires false directly. An earlier failure sets the flag
        /// instead, so the last finisher reports false.
        /// </summary>
        public void OneFail ( Image _unused )
        {
            if ( ++m_NumberFinished == m_Deck.Count )
            {
                if ( EndDrawDeckEvent != null )
                    EndDrawDeckEvent ( false );
                else
                    Debug.Log ( "EndDrawDeck empty" );
            }
            else
            {
                m_AtLeastOneFailed = true;
            }
        }


    }
}
