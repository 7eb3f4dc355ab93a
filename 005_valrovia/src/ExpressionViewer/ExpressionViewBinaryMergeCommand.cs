/*
 * Plays the on-screen animation for one binary merge. The constructor looks up the view of every
 * node the merge model names. Merge then builds one DOTween sequence: it bumps the operator sign,
 * then fades the two operands and jumps them together. Next a callback writes the formatted result
 * into the result token and rearranges the views. When the merge needs restructuring, that
 * callback re-anchors the result inside the upgraded operation and may carry the parentheses over;
 * otherwise the merge node takes on the left operand. Merge must run before Complete, and the
 * sequence field is cleared again when the tween is killed.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using valrovia.Expressions;

namespace valrovia.ExpressionViewer
{
	/// <summary>
	/// Responsible for animating the visual merge of two binary expressions.
	/// </summary>
	public class ExpressionViewBinaryMergeCommand : ExpressionViewMergeCommand
	{
		#region Properties
		/// <summary>
		/// Read from the model's result once, in the constructor; the view reads this copy when it
		/// writes the result token.
		/// </summary>
		public object ResultValue
		{
			get;
			private set;
		}

		private bool RequiresRestructuring => binaryMerge.RequiresRestructuring;

		/// <summary>
		/// True when the merge node shows no parentheses, or when its operator precedence differs
		/// from the upgrade root's. In that case the parentheses fade out; otherwise they are moved
		/// onto the upgraded operation.
		/// </summary>
		private bool ParenthesisNeedFade => !mergeNode.Parenthesis || binaryMerge.MergeNode.Token.Precedence() != binaryMerge.UpgradeRoot.Token.Precedence();
		#endregion
		#region Fields
		private ExpressionBinaryMerge binaryMerge;
		private bool keepNonDiacriticParenthesis;

		private ExpressionOperatorView mergeNode;
		private ExpressionNodeView
			upgradeRoot,
			upgradeLeaf,
			degradeRoot,
			degradeLeaf,
			leftRoot,
			rightRoot;
		private ExpressionTokenView
			leftOperand,
			rightOperand,
			result;
		#endregion
		#region Constructors
		/// <summary>
		/// Each lookup maps a model node to its view. The as casts leave a field null when the view
		/// is not of that type, and Merge uses mergeNode, result and the operands directly, so
		/// these must resolve.
		/// </summary>
		public ExpressionViewBinaryMergeCommand(ExpressionViewController controller, ExpressionBinaryMerge merge) : base(controller, merge)
		{
			binaryMerge = merge;

			mergeNode = controller.GetExpressionNodeView(binaryMerge.MergeNode) as ExpressionOperatorView;
			upgradeRoot = controller.GetExpressionNodeView(binaryMerge.UpgradeRoot);
			upgradeLeaf = controller.GetExpressionNodeView(binaryMerge.UpgradeLeaf);
			degradeRoot = controller.GetExpressionNodeView(binaryMerge.DegradeRoot);
			degradeLeaf = controller.GetExpressionNodeView(binaryMerge.DegradeLeaf);
			leftRoot = controller.GetExpressionNodeView(binaryMerge.LeftRoot);
			rightRoot = controller.GetExpressionNodeView(binaryMerge.RightRoot);
			leftOperand = controller.GetExpressionNodeView(binaryMerge.LeftOperand) as ExpressionTokenView;
			rightOperand = controller.GetExpressionNodeView(binaryMerge.RightOperand) as ExpressionTokenView;
			result = controller.GetExpressionNodeView(binaryMerge.Result) as ExpressionTokenView;
			ResultValue = binaryMerge.Result.Value;
		}
		#endregion
		#region Methods
		public override void Merge(float timeScale = 1, Action onKill = null)
		{
			// Children are read by position: the first is taken as the left parenthesis, the last
			// as the right one, and index 2 as the operator sign.
			ExpressionNodeView[] operands = mergeNode.GetChildren(true).ToArray();
			ExpressionNodeView
				leftParenthesis = operands.First(),
				rightParenthesis = operands.Last(),
				op = operands.ElementAt(2);
			ExpressionTokenView
				r = rightOperand,
				l = leftOperand;
			// Layout work that has to wait until the operands have faded, so it is wrapped in a
			// closure and invoked from a sequence callback.
			Action reattach = null;
			if (binaryMerge.RequiresRestructuring)
			{
				ExpressionBinaryOperatorView upgradeOperation = upgradeRoot as ExpressionBinaryOperatorView;
				reattach = () =>
				{
					// Set result content
					result.Token = FormatDecimalString(ResultValue, binaryMerge.Result.Type, 2);

					// Restructure (if degraded, impersonate the upgraded operation to avoid ExpressionView BARK! layout failure propagation)
					if (degradeRoot is ExpressionBinaryOperatorView)
					{
						// Runs before the rects are read, so the widths below describe the tree
						// after this impersonation.
						upgradeLeaf.Impersonate(degradeRoot, false);
					}

					// Layout
					Rect rfl = leftParenthesis.RectTransform.rect;
					Rect rl = l.RectTransform.rect;
					Rect rr = r.RectTransform.rect;
					Rect rop = op.RectTransform.rect;
					Rect rfr = rightParenthesis.RectTransform.rect;
					Rect roo = upgradeOperation.RectTransform.rect;
					RectTransform rtr = result.RectTransform;
					RectTransform rtoo = upgradeOperation.Operation.RectTransform;

					// Upgrade occurs on the left side of the merge destinatod (the operation sign occurs to the right)
					if (result == l)
					{
						rtr.anchorMin = new Vector2(rtoo.anchorMax.x, 0);
						rtr.anchorMax = new Vector2(rtr.anchorMin.x + (rl.width + rop.width + rr.width) / roo.width, rtr.anchorMax.y);
						rtr.offsetMin = rtr.offsetMax = Vector2.zero;
					}
					// Downgrade
					else
					{
						rtr.anchorMax = new Vector2(rtoo.anchorMin.x, 1);
						rtr.anchorMin = new Vector2(rtr.anchorMax.x - (rr.width + rtoo.rect.width + rl.width) / roo.width, 0);
						rtr.offsetMin = rtr.offsetMax = Vector2.zero;
					}

					// Runs after the anchors are set, so the upgraded root takes the merge node's
					// place with the result already positioned.
					mergeNode.Impersonate(upgradeRoot, false);

					// Repositionate the redundant parenthesis at the old upgrade root's operand
					if (!ParenthesisNeedFade)
					{
						upgradeOperation.Parenthesis = true;
						ExpressionTokenView parenthesisLeft = upgradeOperation.ParenthesisLeft, parenthesisRight = upgradeOperation.ParenthesisRight;

						// The left parenthesis sits just outside the operation's left edge, from a
						// negative anchor up to 0.
						parenthesisLeft.RectTransform.anchorMin = new Vector2((-rfr.width / roo.width), 0);
						parenthesisLeft.RectTransform.anchorMax = new Vector2(0, 1);
						parenthesisLeft.RectTransform.offsetMin = parenthesisLeft.RectTransform.offsetMax = Vector2.zero;

						// The right parenthesis starts at the result's right anchor and is one
						// parenthesis wide.
						parenthesisRight.RectTransform.anchorMin = new Vector2(rtr.anchorMax.x, 0);
						parenthesisRight.RectTransform.anchorMax = new Vector2(parenthesisRight.RectTransform.anchorMin.x + rfl.width / roo.width, 1);
						parenthesisRight.RectTransform.offsetMin = parenthesisRight.RectTransform.offsetMax = Vector2.zero;
						// Ratio of the merge node's width to the operation's width, clamped to
						// 1..1.25. Example: 500 over 400 gives 1.25, and 300 over 400 gives 1.
						parenthesisRight.AnimatedLayoutSpeedBump = Mathf.Clamp(mergeNode.RectTransform.rect.width / roo.width, 1, 1.25f);
					}
				};
			}
			else
			{
				reattach = () =>
				{
					// Set result content
					result.Token = FormatDecimalString(ResultValue, binaryMerge.Result.Type, 2);

					// Impersonate
					mergeNode.Impersonate(l, false);
				};
			}

			sequence = DOTween.Sequence();
			Action rebuildLayout = () =>
			{
				LayoutRebuilder.MarkLayoutForRebuild(result.RectTransform);
			};

			mergeNode.AnimatedLayout = true;
			sequence.timeScale = timeScale;

			sequence.Append(op.Bump());
			if (ParenthesisNeedFade)
			{
				sequence.Join(leftParenthesis.GetComponentInChildren<Text>().DOFade(0, 0.5f));
				sequence.Join(rightParenthesis.GetComponentInChildren<Text>().DOFade(0, 0.5f));
			}
			// Starts halfway through the sequence built so far, so the sign fades while the bump
			// is still playing; the Joins below start at that same point.
			sequence.Insert(sequence.Duration() * 0.5f, op.GetComponentInChildren<Text>().DOFade(0, 0.5f));
			sequence.Join(l.GetComponentInChildren<Text>().DOFade(0, 0.75f));
			sequence.Join(r.GetComponentInChildren<Text>().DOFade(0, 0.75f));
			// Each operand jumps toward the sign by half its own width plus half the sign's width.
			// The jump height is half the merge node's height, so the two meet over the sign.
			sequence.Join(l.RectTransform.DOJumpAnchorPos(new Vector2(l.RectTransform.rect.width * 0.5f + op.RectTransform.rect.width * 0.5f, 0), mergeNode.RectTransform.rect.height * 0.5f, 1, 0.75f, true));
			sequence.Join(r.RectTransform.DOJumpAnchorPos(new Vector2(-r.RectTransform.rect.width * 0.5f - op.RectTransform.rect.width * 0.5f, 0), mergeNode.RectTransform.rect.height * 0.5f, 1, 0.75f, true));
			sequence.Join(l.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.25f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(r.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.25f).SetLoops(2, LoopType.Yoyo));
			// Appended after all fades and jumps end, so the views are swapped while the operands
			// are invisible.
			sequence.AppendCallback(() =>
			{
				reattach();
			});
			sequence.AppendCallback(() =>
			{
				rebuildLayout();
			});
			// Joined at the callback position, so the result pops and fades in right after
			// reattach and the layout rebuild.
			sequence.Join(result.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.25f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(result.GetComponentInChildren<Text>().DOFade(1, 0.5f));

			// Clearing sequence makes IsStart and IsComplete report false, and makes Complete
			// throw until Merge runs again.
			sequence.OnKill(() =>
			{
				if (onKill != null)
				{
					onKill.Invoke();
				}
				sequence = null;
			});

			// DOTween kills the sequence if the upgrade root's GameObject is destroyed.
			sequence.SetLink(upgradeRoot.gameObject);
		}

		public override void Complete()
		{
			if (sequence == null)
			{
				throw new InvalidOperationException("Cannot complete before start merge");
			}
			// Passing true fires the appended callbacks, so reattach and the layout rebuild still
			// run when the animation is skipped.
			sequence.Complete(true);
		}

		/// <summary>
		/// The cast unboxes, so for type 19 the boxed value must be a double. Example with
		/// decimalPartSize 2: 0.5 scales to 50, a whole number, so it prints through ToString. One
		/// third scales to 33.33, which is not whole, so it prints as 0.33 followed by an ellipsis.
		/// </summary>
		private string FormatDecimalString(object resultValue, int resultType, int decimalPartSize = 0)
		{
			if (resultType == 19)
			{
				double val = (double)resultValue;
				if (val * Math.Pow(10, decimalPartSize) != (int)(val * Math.Pow(10, decimalPartSize)))
				{
					return string.Format("{0:0.##…}", resultValue);
				}
			}
			return resultValue.ToString();
		}
		#endregion
	}
}
