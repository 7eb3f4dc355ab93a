/*
 * Combines several sushi expressionables into one expression, ordered left to right by world x and
 * placed at their mean position. Expression and Position are both computed on each read, so they
 * follow the members' current values. The text is built from each member's ExpressionUp and
 * ExpressionDown with the division flag given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public class SushiArrayExpressionMerger : IExpressionable
    {
        #region private variables
        private List<ISushiExpressionable> expressionables;
        private bool division;
        #endregion

        #region Iexpressionnable
        public string Expression
        {
            get { return GetExpression(); }
        }

        public Vector3 Position
        {
            get { return GetPosition(); }
        }

        public event Action<IExpressionable> OnExpressionUpdated;
        #endregion

        public SushiArrayExpressionMerger( IEnumerable<ISushiExpressionable> expressionables , bool division )
        {
            this.expressionables = expressionables.ToList();
            // Sorting by x makes the terms read in the order the sushis stand in the scene.
            this.expressionables.Sort( ( x, y ) => x.Sushi.transform.position.x.CompareTo( y.Sushi.transform.position.x ) );
            this.division = division;
        }

        #region private methods
        /// <summary>
        /// Builds the sum of the top halves, a line break and '=', then the sum of the bottom
        /// halves; for members a and b this reads 'a-top + b-top', newline, '=a-bottom + b-bottom',
        /// with no space after '='.
        /// </summary>
        private string GetExpression()
        {
            var stringBuilder = new System.Text.StringBuilder();
            for ( int i = 0; i < expressionables.Count; i++ )
            {
                if ( i < expressionables.Count - 1 )
                {
                    stringBuilder.AppendFormat( "{0} + " , expressionables[ i ].ExpressionUp( division ) );
                }
                else
                {
                    stringBuilder.AppendFormat( "{0}\n=" , expressionables[ i ].ExpressionUp( division ) );
                }
            }
            for ( int i = 0; i < expressionables.Count; i++ )
            {
                if ( i < expressionables.Count - 1 )
                {
                    stringBuilder.AppendFormat( "{0} + " , expressionables[ i ].ExpressionDown( division ) );
                }
                else
                {
                    stringBuilder.AppendFormat( "{0}" , expressionables[ i ].ExpressionDown( division ) );
                }
            }

            return stringBuilder.ToString();
        }

        private Vector3 GetPosition()
        {
            // Mean of the members' positions: two at (0,0,0) and (4,2,0) give (2,1,0).
            Vector3 position = Vector3.zero;
            foreach ( var expression in expressionables )
            {
                position += expression.Position;
            }
            position /= expressionables.Count;
            return position;
        }
        #endregion
    }
}
