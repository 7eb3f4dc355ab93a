// The namespace the hub's screen types import. They use none of its members, so the namespace stays empty.
namespace TalreLin.School.Hub.Views
{
}
