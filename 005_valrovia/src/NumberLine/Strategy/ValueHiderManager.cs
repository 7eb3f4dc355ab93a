/*
 * Hides the values of points as they are added to the current strategy and reveals a head mark's
 * value when it is selected. Awake subscribes to both events only when isEnabled is set. Jump mode
 * hides head mark values and Target mode hides spline values. After a reveal, the equations are
 * redrawn and a number-line update is requested.
 */
using UnityEngine;
using Zenject;
using VALROVIA.NumberLine.HeadMarks;

namespace VALROVIA.NumberLine.Strategy {
    public class ValueHiderManager : MonoBehaviour {

        [Inject] INumberLineUpdatedRequesterController numberLineUpdatedRequesterController;
        [Inject] HeadMarkViewValueHider headMarkViewValueHider;
        [Inject] NumberLineSplineValueHider numberLineSplineValueHider;
		[Inject] StrategyManager strategyManager;
		public NumberLineSplineValueHider NumberLineSplineValueHider { get { return numberLineSplineValueHider; } }

		[SerializeField] NumberLineSplineManager numberLineSplineManager;
		[SerializeField] StrategyEquationView strategyEquationView;

		/// <summary>
		/// When false, Awake subscribes nothing, so this component hides no values.
		/// </summary>
		[SerializeField] bool isEnabled = true;


		private void Awake()
		{
			if (isEnabled)
			{
				strategyManager.onAddStrategyPoint += OnPointValidate;
				headMarkViewValueHider.onSelectHeadMark += OnSelectHeadMark;
			}
		}

		void OnDestroy() {
			// Removing a handler that was never added does nothing in C#, so this also runs when
			// isEnabled is false.
			strategyManager.onAddStrategyPoint -= OnPointValidate;
			headMarkViewValueHider.onSelectHeadMark -= OnSelectHeadMark;
		}

		/// <summary>
		/// A click on a hidden mark reveals its value, and the equations follow.
		/// </summary>
		void OnSelectHeadMark(HeadMarkView _mark)
		{
			headMarkViewValueHider.RemovePointToHide(_mark);
			Refresh();
		}

		public void ClearAllHiddenValue()
		{
			// Only empties the two hider lists; equations and the number line are not redrawn
			// here.
			headMarkViewValueHider.ClearPointstoHide();
			numberLineSplineValueHider.ClearSplinestoHide();
		}

		void Refresh()
		{
			strategyEquationView.RefreshEquations(strategyManager.CurrentStrategy);
			numberLineUpdatedRequesterController.TriggerUpdate();
		}

		void OnSplineClicked(NumberLineSpline _spline)
        {
			var pair = numberLineSplineManager.GetPointsFromSpline(_spline);
	
			// If the spline maps to no point, nothing is revealed, but the views still refresh.
			if (pair.Value != null)
			{
				numberLineSplineValueHider.RemovePointToHide(pair.Value);
			}


			strategyEquationView.RefreshEquations(strategyManager.CurrentStrategy);
			numberLineUpdatedRequesterController.TriggerUpdate();
		}
		void OnPointValidate(NumberLinePoint point)
		{
			// Any other mode leaves the point's value visible.
			switch (strategyManager.CurrentStrategy.mode)
			{
				case StrategyMode.Jump:
					headMarkViewValueHider.AddPointToHide(point);
					break;
				case StrategyMode.Target:
					numberLineSplineValueHider.AddPointToHide(point);
					break;
			}
		}

	}
}
