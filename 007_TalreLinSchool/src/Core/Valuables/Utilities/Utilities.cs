// The namespace GroupingMachine_Quiz imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Valuables.Utilities
{
}
