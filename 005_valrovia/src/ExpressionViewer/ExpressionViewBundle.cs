/*
 * ScriptableObject asset that maps a token to a prefab view. It creates operand and binary
 * operator views through the Zenject container, sets the token text and tints the text with one
 * configured colour; any other token kind throws.
 */
namespace valrovia.ExpressionViewer
{
  using valrovia.Expressions;
  using UnityEngine;
  using Zenject;

  [CreateAssetMenu(fileName = "ExpressionViewBundle", menuName = "Tools/Expression/ExpressionViewBundle")]
  public class ExpressionViewBundle : ScriptableObject
  {
    [SerializeField] 
    private ExpressionTokenView expressionTextViewPrefab;

    [SerializeField] 
    private ExpressionBinaryOperatorView expressionBinaryOperatorPrefab;

    [SerializeField]
    private Color textColor = Color.white;

    /// <summary>
    /// Virtual, so a subclass can supply other prefabs or a different mapping.
    /// </summary>
    public virtual ExpressionNodeView Instantiate(DiContainer injector, Token token, Transform parent)
    {
      if (token.IsOperand())
      {
        // Created through the container so that injected members on the prefab's components are
        // filled.
        var view = injector.InstantiatePrefabForComponent<ExpressionTokenView>(expressionTextViewPrefab, parent);
        view.Token = token.Text;
        // Only the first Text found on the operand view is tinted.
        view.GetComponentInChildren<UnityEngine.UI.Text>().color = textColor;
        return view;
      }
      else if (token.IsBinaryOperator())
      {
        var view = injector.InstantiatePrefabForComponent<ExpressionBinaryOperatorView>(expressionBinaryOperatorPrefab, parent);
        view.Token = token.Text;
        // Passing true includes inactive Text children, so texts that are hidden at first, such as
        // bracket labels, also get the colour.
        foreach (var txt in view.GetComponentsInChildren<UnityEngine.UI.Text>(true))
        {
          txt.color = textColor;
        }
        return view;
      }

      throw new System.NotImplementedException("Token " + token + " has not a view yet");
    }
  }
}
