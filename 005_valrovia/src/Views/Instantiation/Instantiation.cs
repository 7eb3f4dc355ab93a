// The namespace the hub's screen types import. They use none of its members, so the namespace stays empty.
namespace VALROVIA.Views.Instantiation
{
}
