// The namespace the achievement view localizer imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Achievements.Config
{
}
