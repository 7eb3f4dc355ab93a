/*
 * Starts the expression and interaction tool scenes through Player.Session. One test replays
 * tool-expression.txt and records the view's preorder tokens after each line. Another checks when
 * the view draws brackets around a right operand, and a third checks which roots Expression.Merge
 * accepts. The last replays tool-interaction.txt to check a drag and a click.
 */
using System.IO;
using System.Linq;
using valrovia.Expressions;
using valrovia.ExpressionViewer;
using Xunit;

namespace Tests
{
    public class ExpressionViewerTests
    {
        [Fact]
        public void BracketsMergedStepByStepToTwentyThenOneUndone()
        {
            var player = new Player.Session();
            player.Start("ScToolExpression");
            var controller = Player.Session.Find("Canvas/Expression").GetComponent<ExpressionViewController>();
            var shown = new System.Collections.Generic.List<string>();
            // Lines starting with "tree" and the "quit" line are skipped, so the session is still
            // open for the checks after the loop.
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-expression.txt")).Where(l => !l.StartsWith("tree") && l != "quit"))
            {
                player.Run(line);
                // The preorder tokens are joined with no spaces, giving text such as "2+3*4".
                shown.Add(string.Concat(controller.View.Traverse(controller.View, ExpressionNodeView.TraversalType.Preorder)
                    .OfType<ExpressionTokenView>().Select(t => t.Token)));
            }
            // The Where keeps the first entry and each entry that differs from the one before it,
            // so repeats collapse: 2+3*4, 2+3*4, 5*4, 20, 20, 5*4 becomes the four values
            // expected.
            Assert.Equal(new[] { "2+3*4", "5*4", "20", "5*4" }, shown.Where((s, i) => i == 0 || s != shown[i - 1]));
            // Print spaces out its operators, unlike the joined tokens above.
            Assert.Equal("5 * 4", controller.Expression.Print());
            Assert.Equal(1, controller.GetComponent<ExpressionViewMergeHintController>().UsedHints);
        }

        [Fact]
        public void AGroupedRightSubtractionIsShownInItsBracketsAndARegroupableOneIsNot()
        {
            var player = new Player.Session();
            player.Start("ScToolExpression");
            player.Run("frames 2");
            var controller = Player.Session.Find("Canvas/Expression").GetComponent<ExpressionViewController>();
            // Sets the text, casts the root to a binary operator (an InvalidCastException if it is
            // not one) and reads the Parenthesis flag of the right operand's view.
            bool RightInBrackets(string text)
            {
                controller.SetExpression(text);
                var right = ((ExpressionBinaryOperator)controller.Expression.Root).Right;
                return ((ExpressionBinaryOperatorView)controller.GetExpressionNodeView(right)).Parenthesis;
            }
            // The brackets change the value: 5 - (3 - 1) = 3 but 5 - 3 - 1 = 1, and likewise 8 /
            // (4 / 2) = 4 against 8 / 4 / 2 = 1.
            Assert.True(RightInBrackets("5 - (3 - 1)"));
            Assert.True(RightInBrackets("8 / (4 / 2)"));
            // 2 + (3 - 4) reads the same as 2 + 3 - 4, and its + merges 2 and 3 across the brackets.
            Assert.False(RightInBrackets("2 + (3 - 4)"));
        }

        [Fact]
        public void OnlyOperationsThatMayBeRegroupedMergeAcrossTheirNeighbour()
        {
            // Returns null when CanMerge refuses the root, and otherwise the printed result of
            // merging it.
            string Merged(string text, bool keepParenthesis = false)
            {
                var expression = new Expression(text);
                if (!expression.CanMerge(expression.Root, keepParenthesis)) return null;
                expression.Merge(expression.Root, keepParenthesis);
                return expression.Print();
            }
            Assert.Equal("2 + 7", Merged("2 + 3 + 4"));
            // The 2 and the 3 merge across the brackets: 2 + 3 = 5 keeps "- 4".
            Assert.Equal("5 - 4", Merged("2 + (3 - 4)"));
            // 3 / 2 merges into 1.5, leaving 2 * 1.5.
            Assert.Equal("2 * 1.5", Merged("2 * 3 / 2"));
            Assert.Null(Merged("2 - 3 + 4"));
            Assert.Null(Merged("2 - (3 + 4)"));
            Assert.Null(Merged("2 * 3 + 4"));
            // With keepParenthesis set, even an associative + is not merged into its brackets.
            Assert.Null(Merged("2 + (3 + 4)", keepParenthesis: true));
        }
    
        [Fact]
        public void TheDraggableFollowsThePointerAndTheClickableReportsItsClick()
        {
            var player = new Player.Session();
            player.Start("ScToolInteraction");
            int clicks = 0;
            // Counts the OnClicked events raised while the script runs.
            Player.Session.Find("Switch").GetComponent<VALROVIA.UIUtils.Clickable2D>().OnClicked += () => clicks++;
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-interaction.txt")))
            {
                player.Run(line);
            }
            Assert.Equal(1, clicks);
            // Dragged onto the switch, 3 units (324 px) away, it ends under the pointer: short only by where the drag began,
            // a pixel past the event system's threshold (11 px, 0.1 unit).
            Assert.InRange(Player.Session.Find("Token").transform.position.x, 2.85f, 3f);
        }
    }
}
