/*
 * Two place-value modes, Positive as 0 and Negative as 1.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Installers
{
    public enum PlaceValueMode
    {
        Positive,
        Negative
    }
}
