// The namespace the quick-time button imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.Commands
{
}
