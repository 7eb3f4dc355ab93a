/*
 * Mergeable directions VERTICAL, HORIZONTAL or NONE, with VERTICAL at 0, unlike in
 * MergerOrientation.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger
{
    public enum SushiMergeableOrientation
    {
        VERTICAL, HORIZONTAL, NONE
    }
}
