/*
 * Color is 0 and BlackAndWhite is 1, while Normal is an alias equal to Color.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public enum PlaceValueEntityColorMode
    {
        Color,
        BlackAndWhite,
        Normal = Color
    }
}
