/*
 * Holds the strategy currently being built and forwards each public edit to the StrategyData,
 * announcing it through events when the data reports success so views can redraw.
 * onStrategyUpdated is raised after each successful change, and it is the event the equation view
 * listens to. The more specific events (new strategy, mode change, point added, removed, cleared)
 * go out before it. A fresh empty strategy is created in Awake. Methods that dereference
 * currentStrategy without a check rely on that strategy being set.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Linq;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// ストラテジー確認画画面のロジック担当
    /// </summary>
    public class StrategyManager : MonoBehaviour
    {
        /// <summary>
        /// ストラテジー更新時のデリゲート
        /// </summary>
        public event Action<StrategyData> onStrategyUpdated;

        /// <summary>
        /// 新規ストラテジー画面遷移時のデリゲート
        /// </summary>
        public event Action onNewStrategySelected;

        /// <summary>
        /// ストラテジーモード変更時のデリゲート
        /// </summary>
        public event Action<StrategyMode> onStrategyModeChange;

        /// <summary>
        /// 指定位置にストラテジー追加のデリゲート
        /// </summary>
        public event Action<NumberLinePoint> onAddStrategyPoint;

        /// <summary>
        /// ストラテジー上のチェックポイント削除のデリゲート
        /// </summary>
        public event Action<NumberLinePoint> onRemoveStrategyPoint;

        /// <summary>
        /// ストラテジー全削除のデリゲート
        /// </summary>
        public event Action<StrategyData> onClearStrategyPoint;

        /// <summary>
        /// 現在作成中のストラテジー
        /// </summary>
        private StrategyData currentStrategy;
        public StrategyData CurrentStrategy => currentStrategy;

        /// <summary>
        /// 現在のポイント数
        /// </summary>
        public float PointCount => currentStrategy == null ? 0 : currentStrategy.Points.Count;

        /// <summary>
        /// 最初のポイント
        /// </summary>
        public NumberLinePoint FirstPoint
        {
            get
            {
                NumberLinePoint rtn = null;
                // Null when there is no strategy or it has no points, so callers must null-check
                // the result; LastPoint follows the same rule.
                if (currentStrategy != null && currentStrategy.Points.Count > 0)
                {
                    rtn = currentStrategy.Points.First();
                }
                return rtn;
            }
        }

        /// <summary>
        /// 最後のポイント
        /// </summary>
        public NumberLinePoint LastPoint
        {
            get
            {
                NumberLinePoint rtn = null;
                if (currentStrategy != null && currentStrategy.Points.Count > 0)
                {
                    rtn = currentStrategy.Points.Last();
                }
                return rtn;
            }
        }

        // 新しいストラテジーを作る
        private void Awake()
        {
            CreateNewStrategy();
        }

        #region ストラテジー変更用パブリック関数

        /// <summary>
        /// 新規ストラテジー生成
        /// </summary>
        public void CreateNewStrategy()
        {
            var newStrategy = new StrategyData();
            SetCurrentStrategy(newStrategy);
        }

        /// <summary>
        /// 指定したストラテジーをcurrentStrategyにセットする
        /// </summary>
        /// <param name="_strategy"></param>
        public void SetCurrentStrategy(StrategyData _strategy)
        {
            // Order matters here. onNewStrategySelected lets listeners reset first, then each
            // stored point is replayed through onAddStrategyPoint so they can rebuild their
            // markers, and onStrategyUpdated comes last. A strategy with three points raises one
            // reset, three adds and one update. A null argument throws at the foreach after
            // currentStrategy has already been replaced.
            currentStrategy = _strategy;
            onNewStrategySelected?.Invoke();

            foreach (var point in currentStrategy.Points)
            {
                onAddStrategyPoint?.Invoke(point);
            }

            onStrategyUpdated?.Invoke(currentStrategy);
        }

        /// <summary>
        /// StrategyModeをセット
        /// </summary>
        /// <param name="mode"></param>
        public void SetStrategyMode(StrategyMode mode)
        {
            // Setting the mode the strategy already has is a no-op and fires no events; otherwise
            // onStrategyModeChange goes out before onStrategyUpdated.
            if (currentStrategy == null || currentStrategy.mode == mode)
                return;

            currentStrategy.mode = mode;
            onStrategyModeChange?.Invoke(currentStrategy.mode);
            onStrategyUpdated?.Invoke(currentStrategy);
        }

        /// <summary>
        /// Targetモードでの始点、終点をセット
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public void SetTargetPoints(NumberLinePoint startPoint, NumberLinePoint endPoint)
        {
            if (currentStrategy == null)
                return;

            // The update event is raised unconditionally after the call; StrategyData decides what
            // is stored.
            currentStrategy.SetTargetPoints(startPoint, endPoint);
            onStrategyUpdated?.Invoke(currentStrategy);
        }

        public void SetTargetStartPoint(NumberLinePoint startPoint)
        {
            if (currentStrategy == null)
                return;

            // Sets only the start of the target pair, then announces the update in the same way as
            // SetTargetPoints.
            currentStrategy.SetStartPoint(startPoint);
            onStrategyUpdated?.Invoke(currentStrategy);
        }


        /// <summary>
        /// 指定した座標にストラテジーポイントを追加する
        /// </summary>
        /// <param name="_linePoint"></param>
        public void AddNewStrategyPoint(NumberLinePoint _linePoint)
        {
            // AddPoint reports whether the point was taken. On false no event fires, so views draw
            // a marker only for a point the data actually stored.
            if (currentStrategy.AddPoint(_linePoint))
            {
                onAddStrategyPoint?.Invoke(_linePoint);
                onStrategyUpdated?.Invoke(currentStrategy);
            }
        }
        
        /// <summary>
        /// 指定座標の点のロックフラグを編集
        /// 指定座標にチェックポイントが存在しない場合処理を行わない
        /// </summary>
        /// <param name="_linePoint">チェックポイント、既存の物と同じオブジェクト出ないと検索にかからない</param>
        /// <param name="_lock">ロックフラグ</param>
        public void LockPoint(NumberLinePoint _linePoint, bool _lock)
        {
            // Only a successful lock change is announced. No event is specific to locking, so
            // listeners learn of it only through onStrategyUpdated.
            if (currentStrategy.LockPoint(_linePoint, _lock))
            {
                onStrategyUpdated?.Invoke(currentStrategy);
            }
        }

        /// <summary>
        /// 指定した座標からストラテジーポイントを削除する
        /// </summary>
        /// <param name="_linePoint"></param>
        public void RemoveStrategyPoint(NumberLinePoint _linePoint)
        {
            // The removed point is passed to onRemoveStrategyPoint only if RemovePoint found and
            // removed it.
            if (currentStrategy.RemovePoint(_linePoint))
            {
                onRemoveStrategyPoint?.Invoke(_linePoint);
                onStrategyUpdated?.Invoke(currentStrategy);
            }
        }

        /// <summary>
        /// 現在のストラテジーの情報をすべて削除する
        /// </summary>
        public void ClearCurrentStrategy()
        {
            // Points are cleared at once, but the clear and update events are delayed by the
            // coroutine. For 0.05 seconds listeners still hold the old markers while the data is
            // already empty.
            currentStrategy.ClearPoints();
            StartCoroutine(ClearStrategyCoroutine());
        }

        private IEnumerator ClearStrategyCoroutine()
        {
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the events do not fire
            // until time resumes.
            yield return new WaitForSeconds(0.05f);
            onClearStrategyPoint?.Invoke(currentStrategy);
            onStrategyUpdated?.Invoke(currentStrategy);
        }
 
        /// <summary>
        /// TargetMode時にターゲットポイントを持っているか
        /// </summary>
        /// <returns></returns>
        public bool HasTargetPoints()
        {
            return currentStrategy.HasTargetPoints();
        }

        /// <summary>
        /// ターゲットモードの数式が完成しているか
        /// </summary>
        /// <returns></returns>
        public bool IsTargetFormulaComplete()
        {
            // True once the last placed point is one of the target-mode points; with no points,
            // LastPoint is null and the check is made against null.
            return currentStrategy.TargetModePoints.Contains(LastPoint);
        }
        #endregion
    }
}
