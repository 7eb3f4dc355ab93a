/*
 * Shows each expressionable as a pooled UI Text placed horizontally under the world position it
 * reports. The pool only grows: new Text objects come from the injected Zenject container, and
 * texts past the current count are left empty rather than removed.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Scripts.SushiExpression;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public class SushiArrayBoardView : ExpressionBoardView
    {
        #region private variables
        [Inject]
        private DiContainer instantiator;
        [SerializeField] private Text textPrefab;
        [SerializeField] private RectTransform textContainer;
        [SerializeField] private List<Text> textpool = new List<Text>();
        [SerializeField] private Camera camera;
        #endregion

        #region overriden methods
        public override void DisplayerExpressionables( List<IExpressionable> expressionables )
        {
            // Blanking every pooled text first clears any left over from a longer earlier list.
            foreach ( var text in textpool )
            {
                text.text = "";
            }
            for ( int i = textpool.Count; i < expressionables.Count; i++ )
            {
                textpool.Add( instantiator.InstantiatePrefabForComponent<Text>( textPrefab, textContainer ) );
            }
            for ( int i = 0; i < expressionables.Count; i++ )
            {
                textpool[ i ].text = expressionables[ i ].Expression;
                Vector2 where = Vector2.zero;
                // The world position goes to screen space and then into the container's local
                // space; only x is used, since y is taken from the text's current local position
                // so each label keeps its row.
                Vector2 position = RectTransformUtility.WorldToScreenPoint( camera, expressionables[ i ].Position );
                RectTransformUtility.ScreenPointToLocalPointInRectangle( textContainer,
                    position,
                    camera,
                    out where
                );
                where.y = textpool[ i ].rectTransform.localPosition.y;
                textpool[ i ].rectTransform.localPosition = where;
            }
        }
        #endregion
    }
}
