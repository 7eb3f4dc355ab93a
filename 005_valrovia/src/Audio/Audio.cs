// The namespace ExpressionViewMerger imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.Audio
{
}
