/*
 * Forwards a pointer click on this object to the serialized MegaSandboxDemo's StartLab, which sets
 * the demo config file and loads the lab scene.
 */
using TalreLin.School.Core.Valuables.Behaviours;
using TalreLin.School.Demo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.Mega_Sandbox {
    public class BT_GoToDemoLab : MonoBehaviour, IPointerClickHandler {
        [SerializeField]
        MegaSandboxDemo m_Demo;
        public void OnPointerClick(PointerEventData pointerEventData) {
            m_Demo.StartLab();
        }
    }
}
