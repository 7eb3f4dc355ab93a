// The namespace Expression, ExpressionNode and ExpressionOperand import. They use none of its members, so the namespace stays empty.
namespace valrovia.Graphs
{
}
