/*
 * Lists five expression shapes: three-factor multiplication, simple multiplication, simple
 * division, multiplication plus addition, and a single number.
 */
namespace TalreLin.School.Core.Achievements.Components
{
    public enum SushiExpressionType
    {
        ThreeFactorMultiplication,
        SimpleMultiplication,
        SimpleDivision,
        SimpleMultiplicationAddition,
        SingleNumber
    }
}
