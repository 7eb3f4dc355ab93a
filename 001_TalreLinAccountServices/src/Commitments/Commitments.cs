// The namespace the progression status manager and its installer import. They use none of its members, so the namespace stays empty.
namespace TalreLin.AccountServices.Commitments
{
}
