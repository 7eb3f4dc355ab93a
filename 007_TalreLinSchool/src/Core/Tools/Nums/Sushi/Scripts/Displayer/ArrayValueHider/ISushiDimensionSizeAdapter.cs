/*
 * Adapts a size to the given X and Y dimension integers.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public interface ISushiDimensionSizeAdapter
    {
        void AdaptSize(int dimensionX, int dimensionY);
    }
}
