/*
 * View that receives the expression string shown on the cover.
 */
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public interface ISushiArrayCoverView : IView
    {
        void SetExpression(string expression);
    }
}
