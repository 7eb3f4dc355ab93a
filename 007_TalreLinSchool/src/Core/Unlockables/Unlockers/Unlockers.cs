// The namespace the product asset imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Unlockables.Unlockers
{
}
