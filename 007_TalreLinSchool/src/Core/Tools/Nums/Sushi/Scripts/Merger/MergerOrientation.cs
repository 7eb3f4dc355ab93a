/*
 * Two merger orientations, LATERAL as 0 and VERTICAL as 1.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger
{
    public enum MergerOrientation
    {
        LATERAL, VERTICAL
    }
}
