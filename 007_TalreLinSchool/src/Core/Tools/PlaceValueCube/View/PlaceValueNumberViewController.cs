/*
 * Connects the place-value model to a set of number views. On Start it subscribes to model
 * changes, pushes the current values of places 0 to 3 to every view, hooks each view's visibility
 * change and applies colors. OnDestroy removes the same handlers. Any visibility change raises
 * OnInteractionStart and then OnInteractionEnd at once.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.PlaceValueCube.Controllers;
using TalreLin.School.Core.Tools.PlaceValueCube.Model;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueNumberViewController : MonoBehaviour, IInteractionController
    {
        [SerializeField] private List<PlaceValueNumberView> views;
        [SerializeField] private PlaceValueNumberModel model;

        public event InteractionEvent OnInteractionStart;
        public event InteractionEvent OnInteractionEnd;
        
        public List<PlaceValueNumberView> Views => views;
        
        private void Start()
        {
            model.onPlaceValueChanged += OnPlaceValueChanged;

            // Seeding places 0 to 3 lets the views show the model's current state before any
            // change event arrives.
            for (int i = 0; i <= 3; i++)
                OnPlaceValueChanged(model.GetPlaceValue(i));

            foreach (var view in views)
            {
                view.OnVisibleChange += OnVisibleChange;
                view.SetUpPlaceValueColors();
            }
        }

        private void OnDestroy()
        {
            model.onPlaceValueChanged -= OnPlaceValueChanged;

            foreach (var view in views)
                view.OnVisibleChange -= OnVisibleChange;
        }
        
        private void OnVisibleChange(valrovia.ViewSystem.IView view)
        {
            OnInteractionStart?.Invoke(this);
            OnInteractionEnd?.Invoke(this);
        }
        
        private void OnPlaceValueChanged(PlaceValue placeValue)
        {
            // Every view receives every change, in list order.
            foreach (var view in views)
                view.SetPlaceValue(placeValue.place, placeValue.value);
        }
    }
}
