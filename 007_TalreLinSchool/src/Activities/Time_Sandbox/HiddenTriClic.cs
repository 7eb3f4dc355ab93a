/*
 * Raises Callback when a pointer-down event reports a click count of exactly 2, and does nothing
 * if no one subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Activities.Time_Sandbox{
    
	public class HiddenTriClic : MonoBehaviour, IPointerDownHandler
    {
		public delegate void EventType();

		public event EventType Callback;

		public void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.clickCount == 2 && this.Callback != null)
			{
				this.Callback();
			}
		}
    }
}
