using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using valrovia.ExpressionViewer;
using VALROVIA.UIUtils;
using Zenject;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterExpressionViewer()
        {
            SceneTable.Register("ScToolExpression", ToolExpression);
            SceneTable.Register("ScToolInteraction", ToolInteraction);
        }

        /// <summary>The expression merge viewer as its prefab holds it: the expression "(2+3)*4" shown as nested views
        /// (Canvas/Expression/...; a token's object is named after its text), merged by a tap on an operand or a sign, with
        /// an undo button (Canvas/ButtonUndo) and a hint button (Canvas/ButtonHint, three hints).</summary>
        private static void ToolExpression(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var prefabs = Prefabs();
            var bundle = ScriptableObject.CreateInstance<ExpressionViewBundle>();
            Set(bundle, "expressionTextViewPrefab", ExpressionToken("Token", "", prefabs.transform));
            var binary = new GameObject("Operation", typeof(RectTransform)).AddComponent<HorizontalLayoutGroup>().gameObject.AddComponent<ExpressionBinaryOperatorView>();
            binary.transform.SetParent(prefabs.transform);
            Set(binary, "parenthesisLeft", ExpressionToken("ParenthesisLeft", "(", binary.transform));
            Set(binary, "operation", ExpressionToken("Sign", "", binary.transform));
            Set(binary, "parenthesisRight", ExpressionToken("ParenthesisRight", ")", binary.transform));
            binary.Parenthesis = false;
            Set(bundle, "expressionBinaryOperatorPrefab", binary);

            var expression = new GameObject("Expression", typeof(RectTransform)).AddComponent<CanvasGroup>().gameObject;
            expression.SetActive(false);
            expression.transform.SetParent(canvas);
            expression.AddComponent<HorizontalLayoutGroup>();
            var view = expression.AddComponent<ExpressionView>();
            var controller = Set(Set(Set(expression.AddComponent<ExpressionViewController>(), "inputExpression", "(2+3)*4"), "view", view), "bundle", bundle);
            Set(expression.AddComponent<ExpressionViewMerger>(), "controller", controller);
            expression.AddComponent<ExpressionViewMergerDebugger>();
            Set(Set(expression.AddComponent<ExpressionViewHistoryController>(), "controller", controller), "undoButton", Button("ButtonUndo", canvas));
            var hints = expression.AddComponent<ExpressionViewMergeHintController>();
            Set(Set(Set(Set(hints, "view", view), "merger", expression.GetComponent<ExpressionViewMerger>()), "hintRequestButton", Button("ButtonHint", canvas)), "maxHints", 3);
            expression.SetActive(true);
        }

        private static ExpressionTokenView ExpressionToken(string name, string text, Transform parent)
        {
            var token = Label(name, parent).gameObject.AddComponent<ExpressionTokenView>();
            token.GetComponent<Text>().text = text;
            return token;
        }

        /// <summary>The UI interaction helpers as prefabs hold them: a token that follows the pointer (Token, a 2D
        /// draggable) and a 2D clickable (Switch), in a world of 2D colliders.</summary>
        private static void ToolInteraction(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { MultiTouchMgr.Instance };
            Camera();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            new GameObject("Token").AddComponent<BoxCollider2D>().gameObject.AddComponent<Draggable2D>();
            var clickable = new GameObject("Switch").AddComponent<BoxCollider2D>().gameObject.AddComponent<Clickable2D>();
            clickable.transform.position = new Vector3(3, 0, 0);
        }
    }
}
