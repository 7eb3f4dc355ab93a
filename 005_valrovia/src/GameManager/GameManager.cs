// The namespace the number line's graduations displayer imports. It uses none of its members, so the namespace stays
// empty.
namespace VALROVIA.GameManager
{
}
