/*
 * Forwards a pointer click on this object to the serialized MegaSandboxDemo's ButtonContinue,
 * which hides the panels and brings back the top-left quiz button.
 */
using TalreLin.School.Core.Valuables.Behaviours;
using TalreLin.School.Demo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.Mega_Sandbox {
    public class BT_ContinueDemoNoom : MonoBehaviour, IPointerClickHandler {
        [SerializeField]
        MegaSandboxDemo m_Demo;
        public void OnPointerClick(PointerEventData pointerEventData) {
            m_Demo.ButtonContinue();
        }
    }
}
