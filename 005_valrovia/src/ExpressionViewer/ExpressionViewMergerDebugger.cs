/*
 * Writes merge results to the Unity console together with the merger's progress value. It logs a
 * success line when a merge animation ends, a failure line when an unmergeable operator is
 * clicked, and a refresh line when a new expression is set. Start finds the sibling
 * ExpressionViewMerger and subscribes the three handlers, and OnDestroy removes the same three.
 */
using UnityEngine;
using DG.Tweening;
using valrovia.Expressions;

namespace valrovia.ExpressionViewer
{
    [RequireComponent(typeof(ExpressionViewMerger))]
    public class ExpressionViewMergerDebugger : MonoBehaviour {

        private ExpressionViewMerger merger;
        void Start() {
            merger = GetComponent<ExpressionViewMerger>();
            merger.onExpressionMergeEnd += OnExpressionMergeSuccess;
            merger.onExpressionMergeUnsuccessfulAttempt += OnExpressionMergeFailure;
            merger.onExpressionSet += onExpressionRefresh;
        }

        private void OnDestroy() {
            merger.onExpressionMergeEnd -= OnExpressionMergeSuccess;
            merger.onExpressionMergeUnsuccessfulAttempt -= OnExpressionMergeFailure;
            merger.onExpressionSet -= onExpressionRefresh;
        }

        private void OnExpressionMergeSuccess(ExpressionView expression, ExpressionOperatorView operatorView, float progress) {
            Debug.Log("Merge Success " + progress);
        }

        private void OnExpressionMergeFailure(ExpressionView expression, ExpressionOperatorView operatorView, float progress) {
            Debug.Log("Merge Failure " + progress);
        }

        private void onExpressionRefresh(ExpressionView expression, float progress) {
            Debug.Log("Refresh " + progress);
        }
    }
}
