// The namespace the noom demo's slice hint imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Activities.Slash
{
}
