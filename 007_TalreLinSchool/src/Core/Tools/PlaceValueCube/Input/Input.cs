// The namespace PlaceValueSpawnerViewController imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Tools.PlaceValueCube.Input
{
}
