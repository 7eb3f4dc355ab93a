// A namespace of part 005 that the stat sandbox's storage imports; none of its types is named by the code in the repo.
namespace VALROVIA.StatSandbox
{
}
