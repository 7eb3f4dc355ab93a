// The namespace the profile session imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.AccountServices.Commands.Disposer
{
}
