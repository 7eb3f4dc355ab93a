/*
 * Declares the abstract view base that takes a list of expressionables to show;
 * SushiArrayBoardView supplies the display.
 */
using System.Collections.Generic;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public abstract class ExpressionBoardView : valrovia.ViewSystem.View , IExpressionBoardView
    {
        public abstract void DisplayerExpressionables(List<IExpressionable> expressionable);
    }
}
