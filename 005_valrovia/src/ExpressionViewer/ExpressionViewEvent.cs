/*
 * Declares the callback signature for notifications about one expression view.
 */
namespace valrovia.ExpressionViewer
{
  public delegate void ExpressionViewEvent(ExpressionView view);
}
