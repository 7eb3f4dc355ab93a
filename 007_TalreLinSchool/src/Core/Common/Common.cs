// A namespace of part 007 that the sandboxes import; none of its types is named by the code in the repo.
namespace TalreLin.School.Core.Common
{
}
