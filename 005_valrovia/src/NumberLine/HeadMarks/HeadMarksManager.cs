using System;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.NumberLine.Strategy;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    /// <summary>
    /// The marks stand on the points of the current strategy, in jump order. Listeners are given
    /// those points when a point is added, when the strategy changes and when the line moves.
    /// </summary>
    public class HeadMarksManager : MonoBehaviour, INumberLineUpdatedRequester
    {
        private StrategyManager strategyManager;
        private INumberLineUpdatedRequesterController numberLineUpdatedRequesterController;

        public event Action<List<NumberLinePoint>> onPointsUpdated;

        /// <summary>
        /// Subscribes at injection, before any Awake, so the marks of a new point exist before
        /// the other listeners of the point's addition run.
        /// </summary>
        [Inject]
        private void InjectStrategyManager(StrategyManager _strategyManager, INumberLineUpdatedRequesterController _numberLineUpdatedRequesterController)
        {
            strategyManager = _strategyManager;
            strategyManager.onAddStrategyPoint += OnAddStrategyPoint;
            strategyManager.onStrategyUpdated += OnStrategyUpdated;
            numberLineUpdatedRequesterController = _numberLineUpdatedRequesterController;
            numberLineUpdatedRequesterController.RegisterNumberLineUpdatedRequester(this);
        }

        private void OnDestroy()
        {
            if (strategyManager != null)
            {
                strategyManager.onAddStrategyPoint -= OnAddStrategyPoint;
                strategyManager.onStrategyUpdated -= OnStrategyUpdated;
            }
            if (numberLineUpdatedRequesterController != null)
            {
                numberLineUpdatedRequesterController.UnRegisterNumberLineUpdatedRequester(this);
            }
        }

        private void OnAddStrategyPoint(NumberLinePoint _point)
        {
            PointsUpdated();
        }

        private void OnStrategyUpdated(StrategyData _strategy)
        {
            PointsUpdated();
        }

        public void NumberLineUpdated(INumberLine _numberline)
        {
            PointsUpdated();
        }

        private void PointsUpdated()
        {
            if (strategyManager.CurrentStrategy != null)
            {
                onPointsUpdated?.Invoke(strategyManager.CurrentStrategy.Points);
            }
        }
    }
}
