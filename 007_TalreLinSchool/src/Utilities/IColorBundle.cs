/*
 * Looks up a color by name, given a default color argument.
 */
namespace TalreLin.School.Utilities
{
    public interface IColorBundle
    {
        UnityEngine.Color GetColor(string name, UnityEngine.Color defaultColor);
    }
}
