// The namespace the hub's theme list imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Hub.Completion
{
}
