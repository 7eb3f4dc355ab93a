/*
 * Lets the player request hints, and shows each hint by flashing the operator sign of every node
 * that can be merged right now. Start checks the serialized references and subscribes to the hint
 * button. Each click either spends a hint and calls DisplayHint or, once the limit is reached,
 * shakes the button. DisplayHint walks the view tree and bumps and tints each mergeable operator.
 * It keeps one sequence per operator token in a map, and each sequence clears its own entry when
 * killed.
 */
using DG.Tweening;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace valrovia.ExpressionViewer
{
	/// <summary>
	/// Component responsible for visually hinting merge and de-merge operations.
	/// </summary>
	public class ExpressionViewMergeHintController : MonoBehaviour
	{
		#region Parameters
		public int MaxHints
		{
			get
			{
				return maxHints;
			}
			set
			{
				maxHints = value;
			}
		}

		public int UsedHints
		{
			get
			{
				return usedHints;
			}
			set
			{
				usedHints = value;
			}
		}

		public bool ConsiderNonDiacriticParenthesis
		{
			get
			{
				return considerNonDiacriticParenthesis;
			}
			set
			{
				considerNonDiacriticParenthesis = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return hintRequestButton.enabled;
			}
			set
			{
				hintRequestButton.enabled = value;
			}
		}
		#endregion
		#region Fields
		public event ExpressionViewEvent onHintAccepted;

		public event ExpressionViewEvent onHintRefused;

		[Header("Parameters")]
		[Tooltip("maxHints == -1 means no max hints")]
		[SerializeField]
		private Color hintColor = Color.green;
		[SerializeField]
		private int maxHints = -1;
		[Header("Dependencies")]
		[SerializeField]
		private ExpressionView view;
		[SerializeField]
		ExpressionViewMerger merger;

		[SerializeField]
		private int usedHints;
		[SerializeField]
		private bool considerNonDiacriticParenthesis;
		[SerializeField]
		private Button hintRequestButton;

		private Dictionary<ExpressionTokenView, Sequence> hintSequenceMap;
		private Tween hintShake;
		#endregion
		#region Methods
		private void Start()
		{
			if (!view)
			{
				throw new NullReferenceException("view is null in " + name);
			}
			if (!merger)
			{
				throw new NullReferenceException("merger is null in " + name);
			}
			if (!hintRequestButton)
			{
				throw new NullReferenceException("hintRequestButton is null in " + name);
			}

			hintSequenceMap = new Dictionary<ExpressionTokenView, Sequence>();

			hintRequestButton.onClick.AddListener(OnHintRequest);
		}

		private void OnDestroy()
		{
			hintRequestButton.onClick.RemoveListener(OnHintRequest);
		}

		private void OnHintRequest()
		{
			// Example: with maxHints 3, clicks are accepted while usedHints is 0, 1 or 2, which
			// leaves it at 3.
			if (maxHints == -1 || usedHints < maxHints)
			{
				usedHints++;
				DisplayHint();
			}
			else
			{
				// A shake that is still alive is restarted and the method returns, so
				// onHintRefused is raised only when a new shake is created.
				if(hintShake != null)
				{
					hintShake.Restart();
					return;
				}
				else
				{
					hintShake = hintRequestButton.GetComponent<RectTransform>().DOShakeAnchorPos(0.5f, 10, 10, 90, false)
						.OnKill(() =>
						{
							hintShake = null;
						}).SetLink(gameObject);
				}
				if (onHintRefused != null)
				{
					onHintRefused(view);
				}
			}
		}

		/// <summary>
		/// Displays hints as configured.
		/// </summary>
		public void DisplayHint()
		{
			DisplayHint(considerNonDiacriticParenthesis);
		}

		/// <summary>
		/// Displays hints with specified behaviour.
		/// </summary>
		public void DisplayHint(bool considerNonDiacriticParenthesis)
		{
			// Preorder traversal of the whole tree, keeping only the binary operators the merger
			// reports as mergeable.
			foreach (ExpressionBinaryOperatorView merge in view.Traverse(view, ExpressionNodeView.TraversalType.Preorder, false).Where(n => n is ExpressionBinaryOperatorView)
				.Select(n => n as ExpressionBinaryOperatorView).Where(o => merger.CanMerge(o)))
			{
				Sequence pos = hintSequenceMap.ContainsKey(merge.Operation) ? hintSequenceMap[merge.Operation] : null
					, s = merge.Operation.Bump();
				// If Bump returns the sequence already mapped for this token, that sequence is
				// left alone, so a second colour tween is not added to it.
				if (pos != s)
				{
					hintSequenceMap[merge.Operation] = s;
					// The existing kill callback is kept and called first in the replacement, so
					// the bump's own cleanup still runs before the map entry is removed.
					TweenCallback internalKill = s.onKill;
					// The colour moves to hintColor over half the bump's duration and back over
					// the other half.
					s.Insert(0, merge.Operation.GetComponentInChildren<Text>().DOColor(hintColor, s.Duration() * 0.5f).SetLoops(2, LoopType.Yoyo));
					s.OnKill(() =>
					{
						internalKill();
						hintSequenceMap.Remove(merge.Operation);
					});
				}
			}

			// Raised on each call, even when no node was mergeable.
			if (onHintAccepted != null)
			{
				onHintAccepted(view);
			}
		}
		#endregion
	}
}
