// The namespace the sushi slicer imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Utilities
{
}
