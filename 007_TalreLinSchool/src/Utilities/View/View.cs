// The namespace IPipePlugable imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Utilities.View
{
}
