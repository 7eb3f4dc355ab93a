/*
 * Board view that receives a list of expressionables to display through DisplayerExpressionables.
 */
using System.Collections.Generic;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public interface IExpressionBoardView : IView
    {
        void DisplayerExpressionables(List<IExpressionable> expressionable);
    }
}
