// The namespace the login flow imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.AccountServices.Login.Utilities
{
}
