// The namespace the app installers import. They use none of its members, so the namespace stays empty.
namespace TalreLin.School.TimeHelpNotification
{
}
