// The namespace the achievement adapter installer imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Settings
{
}
