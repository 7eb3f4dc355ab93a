/*
 * Single parameterless RefreshSize method with no result.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray
{
    public interface IArrayDimensionInfoAutoSizer
    {
        void RefreshSize();
    }
}
