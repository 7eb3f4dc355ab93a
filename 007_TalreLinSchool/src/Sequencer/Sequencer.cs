// The namespace the curriculum's session info imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Sequencer
{
}
