/*
 * Controls a cover over the array: read, toggle or set whether it shows, and read or set its
 * expression text.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public interface ISushiArrayCoverController
    {
        bool Cover { get; }
        string CoverExpression { get; }
        void ToggleCover();
        void SetCover(bool show);
        void SetCoverExpression(string expression);
    }
}
