// The namespace the hub's view instantiator imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.IoC
{
}
