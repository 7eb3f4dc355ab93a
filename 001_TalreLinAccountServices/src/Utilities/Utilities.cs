// The namespace many storage users import. The storage extensions they call are in VALROVIA.Persistence, so the namespace stays empty.
namespace TalreLin.AccountServices.Utilities
{
}
