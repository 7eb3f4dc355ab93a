// The namespace the play session installer imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.AccountServices.UserStorage
{
}
