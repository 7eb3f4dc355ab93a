using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
	/// <summary>
	/// Forwards a click to listeners, then passes it to a parent handler when propagating or when
	/// this component is disabled.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
    public class InteractableClickableAreaEventLinker : MonoBehaviour, IPointerClickHandler
    {
	    public bool propagateEvent;
	    
	    public event Action<PointerEventData> OnClick;
	    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	    {
		    if (enabled)
			    OnClick?.Invoke(eventData);
		    if (propagateEvent || !enabled)
		    {
			    // GetComponentInParent also searches this GameObject first, so it can return this
			    // same component.
			    var obj = GetComponentInParent<IPointerClickHandler>() as Component;
			    if (obj != null)
			    {
				    ExecuteEvents.Execute(obj.gameObject, eventData, (h, b) => h.OnPointerClick(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
			    }
		    }
	    }
    }
}
