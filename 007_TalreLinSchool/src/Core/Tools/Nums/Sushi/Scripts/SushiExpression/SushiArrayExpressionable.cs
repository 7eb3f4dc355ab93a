/*
 * Exposes one sushi as an expressionable: its expression text, a display position near its middle,
 * and an update event. The event fires when the sushi's values change, when either hider view
 * changes visibility, or when the object is dragged, so a listener such as
 * ExpressionBoardController can rebuild its display. The text has a top half showing the operation
 * and a bottom half showing the result, which reads '?' while the matching hider view is visible
 * unless a factor is 1.
 */
using TalreLin.School.Core.Scripts.SushiExpression;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using System;
using System.Text;
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public class SushiArrayExpressionable : MonoBehaviour , ISushiExpressionable
    {
        #region private variables
        [SerializeField] private Sushi sushi;
        [SerializeField] private valrovia.ViewSystem.View multiplicationHiderView;
        [SerializeField] private valrovia.ViewSystem.View divisionHiderView;
        [SerializeField] private Dragable dragable;
        #endregion

        public string Expression
        {
            get
            {
                return GetExpression();
            }
        }

        public Vector3 Position
        {
            get
            {
                return GetCenterPosition();
            }
        }

        public Sushi Sushi
        {
            get
            {
                return sushi;
            }
        }

        public event Action<IExpressionable> OnExpressionUpdated;

        #region unity methods
        /// <summary>
        /// Subscriptions made here are undone in OnDestroy, so all four fields must be assigned
        /// before the object wakes.
        /// </summary>
        private void Awake()
        {
            sushi.OnValueChange += OnValueChange;
            multiplicationHiderView.OnVisibleChange += OnHiderViewChange;
            divisionHiderView.OnVisibleChange += OnHiderViewChange;
            dragable.m_Dragged += OnDrag;
        }
        #endregion

        #region unity events callbacks
        private void OnValueChange( int multipler , int multiplcand )
        {
            if ( OnExpressionUpdated != null )
            {
                OnExpressionUpdated( this );
            }
        }

        private void OnHiderViewChange( IView view )
        {
            if ( OnExpressionUpdated != null )
            {
                OnExpressionUpdated( this );
            }
        }

        private void OnDrag()
        {
            if ( OnExpressionUpdated != null )
            {
                OnExpressionUpdated( this );
            }
        }
        #endregion

        #region private methods
        private string GetExpression()
        {
            return GetExpression( sushi.DivisionMode );
        }

        private Vector3 GetCenterPosition()
        {
            // Offsets from the sushi's origin by half its width in multiplicands and half its
            // height in multipliers; multiplicand 4 and multiplier 3 give an offset of (1.5, 1.5,
            // 0).
            return sushi.transform.position + new Vector3( sushi.Multiplicand * 0.5f - 0.5f , sushi.Multiplier * 0.5f , 0 );
        }
        #endregion

        /// <summary>
        /// Joins the two halves as the top, a line break, then '= ' and the bottom.
        /// </summary>
        public string GetExpression( bool division )
        {
            var stringbuilder = new StringBuilder();
            stringbuilder.AppendFormat( "{0}\n" , ExpressionUp( division ) );
            stringbuilder.AppendFormat( "= {0}" , ExpressionDown( division ) );
            return stringbuilder.ToString();
        }

        public string ExpressionUp( bool division )
        {
            string expressionUp = "";
            if ( division )
            {
                // Division shows the product divided by the multiplier, so multiplier 3 and
                // multiplicand 4 read '12 / 3'; otherwise the same sushi reads '3 * 4'.
                expressionUp = string.Format( "{0} / {1}" , sushi.Multiplicand * sushi.Multiplier , sushi.Multiplier );
            }
            else
            {
                expressionUp = string.Format( "{0} * {1}" , sushi.Multiplier , sushi.Multiplicand );
            }
            return expressionUp;
        }

        public string ExpressionDown( bool division )
        {
            string expressionDown = "";

            if ( division )
            {
                // While the division hider is visible the answer stays '?', except when a factor
                // is 1: multiplier 1 and multiplicand 6 show '6'.
                if ( divisionHiderView.Visible )
                {
                    expressionDown = sushi.Multiplicand == 1 || sushi.Multiplier == 1 ? sushi.Multiplicand.ToString() : "?";
                }
                else
                {
                    expressionDown = sushi.Multiplicand.ToString();
                }
            }
            else
            {
                // Same rule for multiplication, where the revealed answer is the product: 3 and 4
                // give '?' while hidden and '12' once the hider is not visible.
                if ( multiplicationHiderView.Visible )
                {
                    expressionDown = sushi.Multiplicand == 1 || sushi.Multiplier == 1 ? ( sushi.Multiplicand * sushi.Multiplier ).ToString() : "?";
                }
                else
                {
                    expressionDown = ( sushi.Multiplicand * sushi.Multiplier ).ToString();
                }
            }

            return expressionDown;
        }

        #region events
        private void OnDestroy()
        {
            // The sushi check uses Unity's object test, so a sushi already destroyed is skipped
            // instead of being unsubscribed.
            if ( sushi )
            {
                sushi.OnValueChange -= OnValueChange;
            }
            if ( multiplicationHiderView )
            {
                multiplicationHiderView.OnVisibleChange -= OnHiderViewChange;
            }
            if ( divisionHiderView )
            {
                divisionHiderView.OnVisibleChange -= OnHiderViewChange;
            }
            if ( dragable )
            {
                dragable.m_Dragged -= OnDrag;
            }
        }
        #endregion
    }
}
