/*
 * Relays pointer and drag events from every pooled cube to all components under this object that
 * implement the matching nested interface. Awake collects one handler array per interface. When
 * the pool reports its cubes, each cube's six callbacks are wired to private relay methods, and
 * each relay forwards the cube and the event data to every handler of that kind in turn.
 */
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public class PlaceValueEntityEventSystem : MonoBehaviour, IPlaceValueEntityPoolHandler
    {
        private IBeginDragHandler[] beginDragHandlers;
        private IDragHandler[] dragHandlers;
        private IEndDragHandler[] endDragHandlers;
        private IPointerClickHandler[] clickHandlers;
        private IPointerDownHandler[] downHandlers;
        private IPointerUpHandler[] upHandlers;

        private void Awake()
        {
            // GetComponentsInChildren also searches this object. The arrays are filled once, so
            // components added later receive no events, and events raised before Awake would hit
            // null arrays.
            beginDragHandlers = GetComponentsInChildren<IBeginDragHandler>();
            dragHandlers = GetComponentsInChildren<IDragHandler>();
            endDragHandlers = GetComponentsInChildren<IEndDragHandler>();
            clickHandlers = GetComponentsInChildren<IPointerClickHandler>();
            downHandlers = GetComponentsInChildren<IPointerDownHandler>();
            upHandlers = GetComponentsInChildren<IPointerUpHandler>();
        }

        public void OnPlaceValueEntityPoolCreated(Entity.PlaceValueCube[] instances)
        {
            // Subscribing is additive. A cube passed in twice would deliver every event twice, and
            // nothing here ever unsubscribes.
            foreach (var cube in instances)
            {
                cube.onBeginDrag += OnBeginDrag;
                cube.onDrag += OnDrag;
                cube.onEndDrag += OnEndDrag;
                cube.onClick += OnClick;
                cube.onDown += OnPointerDown;
                cube.onUp += OnPointerUp;
            }
        }

        private void OnPointerUp(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            // Handlers run in the order GetComponentsInChildren returned them, and each handler
            // receives every event.
            foreach (var h in upHandlers) h.OnPointerUp(cube, eventData);
        }

        private void OnPointerDown(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            foreach (var h in downHandlers) h.OnPointerDown(cube, eventData);
        }

        private void OnClick(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            foreach (var h in clickHandlers) h.OnPointerClick(cube, eventData);
        }

        private void OnBeginDrag(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            foreach (var h in beginDragHandlers) h.OnBeginDrag(cube, eventData);
        }

        private void OnDrag(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            foreach (var h in dragHandlers) h.OnDrag(cube, eventData);
        }

        private void OnEndDrag(Entity.PlaceValueCube cube, PointerEventData eventData)
        {
            foreach (var h in endDragHandlers) h.OnEndDrag(cube, eventData);
        }

        #region Interfaces

        /// <summary>
        /// These mirror the Unity event interfaces but also pass the cube that raised the event.
        /// PlaceValueEntityDownscaler, for example, implements the click interface.
        /// </summary>
        public interface IBeginDragHandler { void OnBeginDrag(Entity.PlaceValueCube entity, PointerEventData data); }
        public interface IDragHandler { void OnDrag(Entity.PlaceValueCube entity, PointerEventData data); }
        public interface IEndDragHandler { void OnEndDrag(Entity.PlaceValueCube entity, PointerEventData data); }

        public interface IPointerClickHandler { void OnPointerClick(Entity.PlaceValueCube entity, PointerEventData data); }
        public interface IPointerDownHandler { void OnPointerDown(Entity.PlaceValueCube entity, PointerEventData data); }
        public interface IPointerUpHandler { void OnPointerUp(Entity.PlaceValueCube entity, PointerEventData data); }

        #endregion
    }
}
