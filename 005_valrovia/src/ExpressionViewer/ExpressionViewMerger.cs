/*
 * Merges operator nodes of a displayed expression when an operand is clicked, keeping a queue of
 * animated merge commands and playing them one at a time. A click on a node whose parent is an
 * operator goes to TryMerge, which asks the controller's Expression whether that node can merge.
 * On success, Merge changes the model at once and enqueues an ExpressionViewBinaryMergeCommand; on
 * failure the operator shakes. Update starts queued commands in order, waits for layout
 * animations, and hurries the running merge while others wait. Progress is the share of operator
 * views gone since the last expression was set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TalreLin.Audio;
using valrovia.Expressions;
using valrovia.Events;
using DG.Tweening;
using Ease = DG.Tweening.Ease;

namespace valrovia.ExpressionViewer {

    [RequireComponent(typeof(ExpressionViewController))]
    public class ExpressionViewMerger : MonoBehaviour {

        public delegate void ExpressionViewMergerEvent(ExpressionView expression, float progress);
        public delegate void ExpressionViewMergerOperationEvent(ExpressionView expression, ExpressionOperatorView node, float progress);



        #region events

        public event ExpressionViewMergerEvent onExpressionSet;
        public event ExpressionViewMergerOperationEvent onExpressionMergeUnsuccessfulAttempt;
        public event ExpressionViewMergerOperationEvent onExpressionMergeBegin;
        public event ExpressionViewMergerOperationEvent onExpressionMergeEnd;

        #endregion
        public ExpressionViewController Controller{ get { return controller; } }

        public bool Merging { get { return current != null; } }

        /// <summary>
        /// Counts the ExpressionOperatorView nodes now in the view with a preorder traversal and
        /// compares that with the baseline; for example, 4 operators at the start and 1 left gives
        /// (4 - 1) / 4 = 0.75.
        /// </summary>
        public float MergeProgress {
            get {
                var view = Controller.View;
                var count = view.Traverse(view, ExpressionNodeView.TraversalType.Preorder).Where(c => c is ExpressionOperatorView).Count();

                return (initialOperatorCount - (float)count) / initialOperatorCount;
            }
        }

        [SerializeField] private float mergeTimeScale = 1;

        /// <summary>
        /// Time scale used while more merges are waiting: the running merge gets this value and a
        /// pending layout animation gets half of it, in TimeScale mode only.
        /// </summary>
        [SerializeField] private float mergeDeferredTimeScale = 10;

        [SerializeField] private ExpressionViewController controller;
        /// <summary>
        /// Chooses how a backlog is handled: speed up the running animation, or finish it
        /// immediately.
        /// </summary>
        [SerializeField] private DeferredMergeMode deferredMergeMode;

        private Queue<ExpressionViewMergeCommand> queue;

        /// <summary>
        /// The command whose animation is playing; while it is non-null, Merging is true and Update
        /// starts nothing new.
        /// </summary>
        private ExpressionViewMergeCommand current;

        /// <summary>
        /// Baseline for MergeProgress, taken in Start and again whenever the controller sets a new
        /// expression.
        /// </summary>
        private int initialOperatorCount;
        void Start() {

            // OnDestroy removes these same two handlers.
            controller.View.onExpressionNodeClicked += OnExpressionNodeClicked;
            controller.onExpressionSet += OnExpressionSet;

            queue = new Queue<ExpressionViewMergeCommand>();

            RefreshMergeProgress(controller.View);
        }

        void OnDestroy() {
            controller.View.onExpressionNodeClicked -= OnExpressionNodeClicked;
            controller.onExpressionSet -= OnExpressionSet;
        }

        private void OnExpressionSet(ExpressionView expressionView, Expression expression) {

            RefreshMergeProgress(expressionView);

            if (onExpressionSet != null)
                onExpressionSet(expressionView, MergeProgress);
        }

        private void RefreshMergeProgress(ExpressionView expressionView) {
            initialOperatorCount = expressionView.Traverse(expressionView, ExpressionNodeView.TraversalType.Preorder).Where(c => c is ExpressionOperatorView).Count();
        }

        void Update() {
            queue = queue ?? new Queue<ExpressionViewMergeCommand>();

            // If the result view is merging
            if (current != null) {

                bool complete = false;
                // With merges waiting, TimeScale mode raises the running merge's speed and still
                // waits for IsComplete, while Completion mode finishes it now and frees the slot
                // this frame.
                if (queue.Count > 0) {

                    switch (deferredMergeMode) {
                        case DeferredMergeMode.TimeScale:
                            current.TimeScale = mergeDeferredTimeScale;
                            complete = current.IsComplete;
                            break;
                        case DeferredMergeMode.Completion:
                            current.Complete();
                            complete = true;
                            break;
                    }
                }
                else {
                    complete = current.IsComplete;
                }

                // Clearing current lets a later frame dequeue the next command; the end callback
                // given in Update may also clear it.
                if (complete) {
                    current = null;
                }
            }
            // If the queue contains an animation waiting to be executed
            else if (queue.Count > 0) {

                // If the layout is currently animating, skip this pass if the animation is not complete
                if (controller.View.LayoutAnimation != null) {
                    // A queued merge may not start during a layout animation, so that animation is
                    // sped up or completed and the frame ends; the check repeats next frame.
                    var animation = controller.View.LayoutAnimation;

                    switch (deferredMergeMode) {
                        case DeferredMergeMode.TimeScale:
                            animation.timeScale = mergeDeferredTimeScale * 0.5f; // roughly chosen, as there are two or more queued transition animations
                            break;
                        case DeferredMergeMode.Completion:
                            animation.Complete(true);
                            break;
                    }
                    return;
                }

                var next = queue.Dequeue();

                // Skip incomplete transitions
                while (next == null || !next.MergeNode) {
                    next = queue.Dequeue();
                }

                if (next != null && next.MergeNode) {
                    current = next;

                    var expression = next.Expression;

                    var mergeOperator = next.MergeNode;
                    // The callback clears current only if it still holds this command, because
                    // Update may already have released it and started another; it then raises
                    // onExpressionMergeEnd with the captured view and operator.
                    next.Merge(mergeTimeScale, () => {
                        if (next == current)
                            current = null;

                        if (onExpressionMergeEnd != null)
                            onExpressionMergeEnd(expression, mergeOperator, MergeProgress);
                    });
                }
            }
        }

        private void OnExpressionNodeClicked(ExpressionView view, ExpressionNodeView nodeView, UnityEngine.EventSystems.PointerEventData eventData) {
            // Clicking any child of an operator asks to merge that operator.
            if (nodeView.Parent is ExpressionOperatorView)
                TryMerge(nodeView.Parent as ExpressionOperatorView);
        }

        /// <summary>
        /// True when the operator is playing or already queued, so one operator is never merged
        /// twice.
        /// </summary>
        public bool IsMerging(ExpressionOperatorView o) {
            return
                (current != null && current.MergeNode == o) ||
                (queue.Where(m => m.MergeNode == o).Count() > 0);
        }

        public bool CanMerge(ExpressionNodeView nodeView) {
            return controller.Expression.CanMerge(controller.GetExpressionNode(nodeView), controller.KeepNonDiacriticParenthesis);
        }

        /// <summary>
        /// Returns quietly for an operator that is already merging; an unmergeable one shakes if it
        /// is binary and raises onExpressionMergeUnsuccessfulAttempt.
        /// </summary>
        public void TryMerge(ExpressionOperatorView operatorView) {
            if (IsMerging(operatorView)) return;

            var view = operatorView.Root;
            var node = controller.GetExpressionNode(operatorView);
            
            if ((controller.Expression.GetMerge(node, controller.KeepNonDiacriticParenthesis) as ExpressionBinaryMerge).Mergeable) {
                Merge(operatorView);
            }
            else {

                if (operatorView is ExpressionBinaryOperatorView)
                    (operatorView as ExpressionBinaryOperatorView).Operation.Shake();

                if (onExpressionMergeUnsuccessfulAttempt != null)
                    onExpressionMergeUnsuccessfulAttempt(view, operatorView, MergeProgress);
            }
        }

        /// <summary>
        /// Unlike TryMerge, this throws when the operator is already merging or cannot merge, so
        /// callers must check first.
        /// </summary>
        public void Merge(ExpressionOperatorView operatorView) {

            if (IsMerging(operatorView))
                throw new ArgumentException("The operator " + operatorView.name + " is already merging");

            var view = operatorView.Root;
            var node = controller.GetExpressionNode(operatorView);
            // The merge description is taken before the model changes, and the queued command
            // later animates from it.
            var merge = controller.Expression.GetMerge(node, controller.KeepNonDiacriticParenthesis) as ExpressionBinaryMerge;

            if (!merge.Mergeable)
                throw new ArgumentException("Impossible to merge node");

            if (onExpressionMergeBegin != null)
                onExpressionMergeBegin(view, operatorView, MergeProgress);

            // The model is merged here, ahead of the view, which catches up when the queued
            // command plays.
            controller.RefreshExpression();
            controller.Expression.Merge(node, controller.KeepNonDiacriticParenthesis);

            // Only binary operators get a command; any other operator view throws
            // NotImplementedException.
            if (operatorView as ExpressionBinaryOperatorView) {
                (operatorView as ExpressionBinaryOperatorView).Operation.Bump();

                queue.Enqueue(new ExpressionViewBinaryMergeCommand(controller, merge));
            }
            else {
                throw new NotImplementedException("Only binary operator commands available for now");
            }
        }

        private enum DeferredMergeMode {
            TimeScale,
            Completion
        }
    }
}
