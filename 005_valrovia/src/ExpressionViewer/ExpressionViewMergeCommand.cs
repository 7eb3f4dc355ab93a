/*
 * Base class for merge animations. The constructor stores the controller and the merge model and
 * resolves the merge node's binary operator view. Subclasses fill the protected sequence in Merge,
 * and the state properties read that sequence, treating null as not started.
 */
using System;
using DG.Tweening;
using valrovia.Expressions;

namespace valrovia.ExpressionViewer
{
	/// <summary>
	/// Interface for an <see cref="valrovia.Expressions.ExpressionMerge"/> visualization.
	/// </summary>
	public abstract class ExpressionViewMergeCommand
	{
		#region Properties
		public ExpressionView Expression
		{
			get
			{
				return vw.Root;
			}
		}

		public ExpressionBinaryOperatorView MergeNode
		{
			get
			{
				return vw;
			}
		}

		/// <summary>
		/// True only while the sequence is playing; false before Merge, while paused, and after the
		/// sequence is killed.
		/// </summary>
		public bool IsStart
		{
			get
			{
				return sequence != null && sequence.IsPlaying();
			}
		}

		public bool IsComplete
		{
			get
			{
				return sequence != null && sequence.IsComplete();
			}
		}

		public float TimeScale 
		{
			get
			{
				return sequence != null ? sequence.timeScale : 1;
			}
			// Ignored when no sequence exists, so a scale set before Merge is lost; pass it to
			// Merge instead.
			set
			{
				if (sequence != null)
				{
					sequence.timeScale = value;
				}
			}
		}
		#endregion
		#region Fields
		protected ExpressionMerge merge;
		protected ExpressionBinaryOperatorView vw;
		protected ExpressionViewController controller;
		protected Sequence sequence;
		#endregion
		#region Constructors
		public ExpressionViewMergeCommand(ExpressionViewController controller, ExpressionMerge merge)
		{
			this.controller = controller;
			this.merge = merge;
			vw = controller.GetExpressionNodeView(merge.MergeNode) as ExpressionBinaryOperatorView;
		}
		#endregion
		#region Methods
		public abstract void Merge(float timeScale = 1, Action onKill = null);

		public abstract void Complete();
		#endregion
	}
}
