// The namespace PlaceValueGrouperStateToggler imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.Views.Buttons
{
}
