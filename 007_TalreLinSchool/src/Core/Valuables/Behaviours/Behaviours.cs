// The namespace the noom demo's buttons import. They use none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Valuables.Behaviours
{
}
