// The namespace the treatments client imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.Maths
{
}
