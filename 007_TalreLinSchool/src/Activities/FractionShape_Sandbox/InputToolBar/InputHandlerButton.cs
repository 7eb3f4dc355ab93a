/*
 * A clickable tool bar entry that pairs an input controller with a background Image. A click only
 * reports the button through onSelected, and the subscriber handles selection and colouring.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputToolBar
{
    public class InputHandlerButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private InputEventControllerMono inputEventHandler;
        [SerializeField] private Image background;

        public InputEventControllerMono InputEventHandler => inputEventHandler;

        /// <summary>
        /// Public delegate field that InputToolBar adds its handler to. It is invoked with this
        /// button on each pointer click.
        /// </summary>
        public Action<InputHandlerButton> onSelected;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onSelected != null)
            {
                onSelected(this);
            }
        }

        public void SetButtonColor(Color _color)
        {
            background.color = _color;
        }
    }
}
