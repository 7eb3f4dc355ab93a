/*
 * Builds one quiz card GameObject inside a container and sets it up according to its line type. A
 * hidden-line card gets a recognition component, with a child recorder that covers the whole card.
 * A full or dotted card gets a drawing component, a background child and an instantiated drawing
 * prefab whose scale, offset, trail sizes and sensitivity depend on the card size. The sprites,
 * colour, try count and instantiator given to the constructor are shared by every card created.
 * DeckMgr calls Create once per cell and then subscribes to the card's events.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    public class CardMgr
    {
        /// <summary>
        /// The prefab must carry an NbrDrawMgr component and child objects named TutorTrailBis and
        /// FingerTrailBis, because Create looks all three up.
        /// </summary>
        private readonly GameObject prefabDraw;
        private readonly Color backgroundColor;
        private readonly IInstantiator instantiator;
        /// <summary>
        /// Only hidden-line cards receive this try count; drawing cards never read it.
        /// </summary>
        private readonly int numberOfTries;
        private readonly Sprite cardBackground;
        private readonly Sprite cardBackgroundWrong;

        public CardMgr (GameObject prefabDraw, Color backgroundColor, Sprite cardBackground, Sprite cardBackgroundWrong, int numberOfTries, IInstantiator instantiator)
        {
            this.prefabDraw = prefabDraw;
            this.backgroundColor = backgroundColor;
            this.cardBackground = cardBackground;
            this.cardBackgroundWrong = cardBackgroundWrong;
			this.instantiator = instantiator;
            this.numberOfTries = numberOfTries;
        }

        /// <summary>
        /// The placement comes from _rect and is applied to the card's root. The card's target
        /// number is set last, after either branch has finished.
        /// </summary>
        public ScCardBase Create ( Rect _rect , int _target ,  LineType _type , RectTransform _container , SizeType _size )
        {
            GameObject l_newCard = new GameObject ( "Card" );
            RectTransform l_rect = LayoutMgr.AddRectTransform ( ref l_newCard , _rect , _container );
            ScCardBase l_card;

            // A hidden card puts its Image on the card root itself, while a drawing card puts its
            // Image on a separate BackGround child.
            if ( _type == LineType.Hidden )
            {
                l_card = l_newCard.AddComponent<ScCardReco> ( );
                l_card.m_BGImage = l_newCard.AddComponent<Image> ( );
                l_card.m_BGImage.color = backgroundColor;
                l_card.m_BGImage.sprite = cardBackground;

                ( l_card as ScCardReco ).m_CardBGWrong = cardBackgroundWrong;
                ( l_card as ScCardReco ).m_NbTry = numberOfTries;

                GameObject l_DigitRecorder_area = new GameObject ( "Recorder" );
                LayoutMgr.AddRectTransform ( ref l_DigitRecorder_area , new Rect ( 0 , 0 , 1 , 1 ) , l_rect );
				// The recorder is created through the instantiator so that its dependencies are
				// injected, and its write area is the whole card rect.
				var l_DigitRecorder = instantiator.InstantiateComponent<ScDigitRecorder> ( l_DigitRecorder_area );
                l_DigitRecorder.areaToWrite = l_rect;
                l_DigitRecorder_area.transform.SetParent ( l_newCard.transform );

                //Event
                l_card.AddToReset ( l_DigitRecorder.Reset );
		    }
		    else
            {
                // This makes the drawing area 15% taller than the card's height in pixels; see the
                // scale set further down.
                float l_ApplyRatioX = 1.15f;

                float l_offsetY;
                // This is a downward shift of the drawing area: Small -0.12, Big -0.37, and Medium
                // or any other size -0.25.
                switch ( _size )
                {
                    case SizeType.Small:
                        l_offsetY = -0.12f;
                        break;
                    case SizeType.Big:
                        l_offsetY = -0.37f;
                        break;
                    default:
                        l_offsetY = -0.25f;
                        break;
                }

                ScCardDraw l_cardD = instantiator.InstantiateComponent<ScCardDraw> ( l_newCard );
                l_card = l_cardD;

                //Background
                GameObject l_BGArea = new GameObject ( "BackGround" );
                LayoutMgr.AddRectTransform ( ref l_BGArea , new Rect ( 0 , 0 , 1 , 1 ) , l_rect );
                l_card.m_BGImage = l_BGArea.AddComponent<Image> ( );
                l_card.m_BGImage.color = backgroundColor;
                l_card.m_BGImage.sprite = cardBackground;

                //Draw Area
                var l_DrawMgr = instantiator.InstantiatePrefab(prefabDraw);
                var l_DrawTransform = LayoutMgr.AddRectTransform (ref l_DrawMgr, new Rect ( 0 , 0 , 1 , 1 ) , l_rect, -1.0f);
                l_DrawTransform.Translate ( 0 , l_offsetY , 0 );
                Vector3 l_pos = l_DrawTransform.localPosition;
                l_pos.z = -10;
                l_DrawTransform.localPosition = l_pos;

                l_cardD.m_DrawArea = l_DrawMgr.GetComponent<NbrDrawMgr> ( );
                // The tutor distance follows the card's line type, while the finger distance
                // always uses the Full value of 0.008.
                l_cardD.m_TutorDist = LineTypeToDist ( _type , _size);
                l_cardD.m_FingerDist = LineTypeToDist ( LineType.Full , _size);

                l_cardD.m_Sensitivity = SizeTypeToSensitivity ( _size );

                // Medium and any unlisted size fall to the last value: tutor 1.48 and finger 0.86.
                l_cardD.m_TutorSize = ( _size == SizeType.Small ) ? 0.74f : (( _size == SizeType.Big ) ? 2.47f : 1.48f );
                l_cardD.m_FingerSize = ( _size == SizeType.Small ) ? 0.43f : (( _size == SizeType.Big ) ? 1.48f : 0.86f );

                // For example, if _rect.height is 0.5 and the container is 800 high, the scale is
                // 0.5 * 800 * 1.15 = 460 on both axes.
                l_DrawTransform.localScale = Vector2.one * ( _rect.height * ( _container.rect.height ) * l_ApplyRatioX );  //Required: to fit in zone , Optional for the look

				// Transform.Find returns null when no child has that name, and the GetComponent
				// call then throws a NullReferenceException.
				var l_childTutoParticle = l_DrawMgr.transform.Find("TutorTrailBis").GetComponent<ParticleSystem>();
				var l_childFingerParticle = l_DrawMgr.transform.Find("FingerTrailBis").GetComponent<ParticleSystem>();

                l_childTutoParticle.startSize = l_cardD.m_TutorSize;
                l_childFingerParticle.startSize = l_cardD.m_FingerSize;

                //Event
                l_card.AddToReset ( l_cardD.StartWriting);
            }

            // Both branches leave the card root at local z -10.
            Vector3 l_localPos = l_rect.localPosition;
            l_localPos.z = -10;
            l_rect.localPosition = l_localPos;

            l_card.m_NumberTarget = _target;

            return l_card;
        }

        /// <summary>
        /// Full gives 0.008 and Dot gives 0.08. Hidden, or any other value, gives 1.0.
        /// </summary>
        private float LineTypeToDist ( LineType _type , SizeType _size )
        {
            switch ( _type )
            {
                case LineType.Full:
                    return 0.008f;
                case LineType.Dot:
                    return 0.08f;
                default:
                    return 1.0f;
            }
        }

        /// <summary>
        /// Smaller cards get a higher value (Big 0.175, Medium 0.2, Small 0.225), and any other
        /// size gives 0.
        /// </summary>
        private float SizeTypeToSensitivity ( SizeType _size )
        {
            switch ( _size )
            {
                case SizeType.Big:
                    return 0.175f;
                case SizeType.Medium:
                    return 0.2f;
                case SizeType.Small:
                    return 0.225f;
                default:
                    return 0.0f;
            }
        }
    }
}
