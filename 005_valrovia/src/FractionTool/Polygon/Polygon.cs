// The namespace the fraction sandbox's tool bar imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.FractionTool.Polygon
{
}
