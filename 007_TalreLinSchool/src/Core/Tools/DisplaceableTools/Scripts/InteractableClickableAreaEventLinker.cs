/*
 * Forwards pointer clicks: while enabled it raises OnClick, and when propagateEvent is set or the
 * component is disabled it passes the same event to the nearest click handler among its ancestors.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
	[RequireComponent(typeof(BoxCollider2D))]
    public class InteractableClickableAreaEventLinker : MonoBehaviour, IPointerClickHandler
    {
	    public bool propagateEvent;
	    
	    public event Action<PointerEventData> OnClick;
	    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	    {
		    // A disabled component still receives the call but only forwards it.
		    if (enabled)
			    OnClick?.Invoke(eventData);
		    if (propagateEvent || !enabled)
		    {
			    // The search starts at the parent transform, so it never returns this
			    // same component.
			    var obj = transform.parent != null ? transform.parent.GetComponentInParent<IPointerClickHandler>() as Component : null;
			    if (obj != null)
			    {
				    ExecuteEvents.Execute(obj.gameObject, eventData, (h, b) => h.OnPointerClick(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
			    }
		    }
	    }
    }
}
