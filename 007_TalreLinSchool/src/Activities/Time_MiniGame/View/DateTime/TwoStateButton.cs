/*
 * Toggles between two child transforms with one button, shows only the active one and reports its
 * object name through StateChange.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    public class TwoStateButton : MonoBehaviour
    {
        public Action<string> StateChange;
        
        [SerializeField]
        private Button button;
        
        [SerializeField]
        private Transform state1;
        
        [SerializeField]
        private Transform state2;
        
        [SerializeField]
        private Transform currentState;

        private void Start()
        {
            button.onClick.AddListener(OnClicked);
            // Selects state1 only if that object is named "Pause"; any name that does not match
            // state1's selects state2.
            SetState("Pause");
        }

        private void OnClicked()
        {
            currentState = currentState == state1 ? state2 : state1;
            SetState(currentState.name);
        }
            
        public string GetState()
        {
            return currentState.name;
        }

        public void SetState(string state)
        {
            currentState = state == state1.name ? state1 : state2;
            state1.gameObject.SetActive(state1 == currentState);
            state2.gameObject.SetActive(state2 == currentState);

            if (StateChange != null)
            {
                StateChange(currentState.name);
            }
        }
    }
}
