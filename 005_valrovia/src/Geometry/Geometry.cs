// The namespace the symmetry pens import. They use none of its members, so the namespace stays empty.
namespace VALROVIA.Geometry
{
}
