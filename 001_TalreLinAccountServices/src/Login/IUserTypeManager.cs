/*
 * Read-only access to the signed-in user's type, as UserTypeManager gives it.
 */
namespace TalreLin.AccountServices.Login
{
    public interface IUserTypeManager
    {
        UserType UserType { get; }
    }
}
