// The namespace the per-profile storage installer imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.AccountServices
{
}
