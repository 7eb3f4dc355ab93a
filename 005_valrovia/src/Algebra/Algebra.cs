// The namespace the number line's graduation view and origin controller import. They use none of its members, so the
// namespace stays empty.
namespace VALROVIA.Algebra
{
}
