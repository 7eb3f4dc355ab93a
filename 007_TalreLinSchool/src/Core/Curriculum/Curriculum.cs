// The top-level namespace the hub's theme list imports beside TalreLin.School.Core.Curriculum. It uses none of its
// members, so the namespace stays empty.
namespace Core.Curriculum
{
}
