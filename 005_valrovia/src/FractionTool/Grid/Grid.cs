// The namespace the geometry board sandbox imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.FractionTool.Grid
{
}
