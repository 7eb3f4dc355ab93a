/*
 * Does for begin-drag, drag and end-drag what the click linker does for clicks. Each handler
 * raises its own event while enabled, and passes the event to the nearest ancestor implementing
 * the same interface when propagateEvent is set or the component is disabled. Each phase searches
 * for its own interface, so the three phases may reach different ancestors.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
	[RequireComponent(typeof(BoxCollider2D))]
    public class InteractableDragAreaEventLinker : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
	    public bool propagateEvent;
	    
	    public event Action<PointerEventData> OnBeginDrag;
	    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	    {
		    if (enabled)
			    OnBeginDrag?.Invoke(eventData);
		    if (propagateEvent || !enabled)
		    {
			    // Searching from the parent keeps this component from finding itself; with no
			    // parent nothing is forwarded.
			    var obj = transform.parent != null ? transform.parent.GetComponentInParent<IBeginDragHandler>() as Component : null;
			    if (obj != null)
			    {
				    ExecuteEvents.Execute(obj.gameObject, eventData, (h, b) => h.OnBeginDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
			    }
		    }
	    }
	    
	    public event Action<PointerEventData> OnDrag;
	    void IDragHandler.OnDrag(PointerEventData eventData)
	    {
		    if (enabled)
			    OnDrag?.Invoke(eventData);
		    if (propagateEvent || !enabled)
		    {
			    var obj = transform.parent != null ? transform.parent.GetComponentInParent<IDragHandler>() as Component : null;
			    if (obj != null)
			    {
				    // ValidateEventData casts the base event data back to PointerEventData before
				    // it reaches the ancestor's handler.
				    ExecuteEvents.Execute(obj.gameObject, eventData, (h, b) => h.OnDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
			    }
		    }
	    }
	    
	    public event Action<PointerEventData> OnEndDrag;
	    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	    {
		    if (enabled)
			    OnEndDrag?.Invoke(eventData);
		    if (propagateEvent || !enabled)
		    {
			    var obj = transform.parent != null ? transform.parent.GetComponentInParent<IEndDragHandler>() as Component : null;
			    if (obj != null)
			    {
				    ExecuteEvents.Execute(obj.gameObject, eventData, (h, b) => h.OnEndDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
			    }
		    }
	    }
    }
}
