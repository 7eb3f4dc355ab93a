/*
 * Keeps named grouper presets, each with a place increment. Start drops the disabled ones and
 * applies the first active preset, or the first in the list if none is active. SetState copies the
 * increment into the grouper and leaves exactly one preset marked active. Presets can be looked up
 * by name, and NextState cycles through them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    /// <summary>
    /// Inspector preset; active marks the current one, and enabled false removes it from the list
    /// at Start.
    /// </summary>
    [Serializable]
    public class PlaceValueGrouperState
    {
        public string name;
        public int placeIncrement;
        public bool active;
        public bool enabled = true;
    }

    public class PlaceValueGrouperStateController : MonoBehaviour
    {
        [SerializeField] private PlaceValueEntityGrouper grouper;

        [SerializeField] private List<PlaceValueGrouperState> states;

        [SerializeField] private bool setStateOnStart = true;

        private void Start()
        {
            states.RemoveAll(s => !s.enabled);
            if (setStateOnStart)
            {
                var iterator = states.Where(s => s.active);
                var state = iterator.FirstOrDefault();
                // With no states left, state stays null and SetState throws an ArgumentException.
                if (state == null && states.Count > 0)
                {
                    state = states.First();
                }

                SetState(state);
            }
        }

        public void SetState(string name)
        {
            var state = GetState(name);
            if (state == null)
            {
                throw new ArgumentException("state " + name + " not found");
            }

            SetState(state);
        }

        public void SetState(PlaceValueGrouperState state)
        {
            if (state == null)
            {
                throw new ArgumentException("the state cannot be null");
            }

            grouper.PlaceIncrement = state.placeIncrement;
            states.ForEach(s => s.active = state == s);
        }

        public PlaceValueGrouperState GetState(string name)
        {
            return states.Where(s => s.name == name).FirstOrDefault();
        }

        public PlaceValueGrouperState GetState()
        {
            return states.Where(s => s.active).FirstOrDefault();
        }

        /// <summary>
        /// With none active, IndexOf returns -1, so the result is the first state; with three
        /// states the last one wraps to index 0. An empty list makes the modulo divide by zero.
        /// </summary>
        public PlaceValueGrouperState NextState()
        {
            var index = states.IndexOf(GetState());
            index++;
            index %= states.Count;
            var state = states[index];
            SetState(state);
            return state;
        }
    }
}
