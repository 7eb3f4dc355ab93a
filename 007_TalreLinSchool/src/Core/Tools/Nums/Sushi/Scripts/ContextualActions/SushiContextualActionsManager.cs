/*
 * Routes touch events from sushis to the interaction components under this object and keeps those
 * interactions exclusive. At Awake it gathers click, drag and interaction components among its
 * children, plus sushi creators and destructors across the scene. Each created sushi's
 * DraggableSushi is hooked up, so a click-up reaches every click handler and a drag start reaches
 * every drag handler. When any interaction controller reports success, every other cancellable
 * interaction is told to cancel.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Input = UnityEngine.Input;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiContextualActionsManager : MonoBehaviour
    {
        public interface ISushiClickHandler
        {
            void OnSushiClick(Sushi entity);
        }

        public interface ISushiDragHandler
        {
            void OnSushiDrag(Sushi entity);
        }

        public interface IInteractionController
        {
            event InteractionEvent OnInteractionSuccess;
        }

        public interface ICancelWhenAnotherInteractionSucceeds
        {
            void CancelInteraction();
        }

        public delegate void InteractionEvent(IInteractionController interactionController);


        /// <summary>
        /// Sushis hooked up in OnSushiCreated; OnDestroy unhooks each of them.
        /// </summary>
        List<DraggableSushi> registeredSushis = new List<DraggableSushi>();
        private IInteractionController[] interactors;
        private ICancelWhenAnotherInteractionSucceeds[] cancellables;
        private ISushiClickHandler[] clickHandlers;
        private ISushiDragHandler[] dragHandlers;
        private ISushiCreator[] sushiCreators;
        private ISushiDestructor[] sushiDestructors;

        void Awake()
        {
            clickHandlers = GetComponentsInChildren<ISushiClickHandler>();
            dragHandlers = GetComponentsInChildren<ISushiDragHandler>();
            // FindObjectsOfType returns only objects active at this moment, so creators or
            // destructors that appear later are never subscribed.
            sushiCreators = FindObjectsOfType<MonoBehaviour>().OfType<ISushiCreator>().ToArray();
            foreach (var creator in sushiCreators)
            {
                creator.OnSushiCreated += OnSushiCreated;
            }
           
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToArray();
            foreach (var destructor in sushiDestructors)
            {
                destructor.OnSushiDestroyed += OnSushiDestroyed;
            }

            interactors = GetComponentsInChildren<IInteractionController>();
            foreach (var interactor in interactors)
            {
                interactor.OnInteractionSuccess += OnInteractionSuccess;
            }

            // Only interaction controllers that also implement the cancel interface can be
            // cancelled.
            cancellables = interactors.OfType<ICancelWhenAnotherInteractionSucceeds>().ToArray();
        }

        /// <summary>
        /// The created sushi must have a DraggableSushi in its hierarchy; with null, the event
        /// hookup would throw.
        /// </summary>
        void OnSushiCreated(Sushi sushi)
        {
            DraggableSushi draggableSushi = sushi.GetComponentInChildren<DraggableSushi>();

            draggableSushi.m_ClickedUpTch += OnSushiClicked;
            draggableSushi.m_DraggedStartTch += OnSushiDragged;

            registeredSushis.Add(draggableSushi);
        }

        /// <summary>
        /// Unhooks the destroyed sushi's touch events so they no longer reach the handlers.
        /// </summary>
        public void OnSushiDestroyed(Sushi sushi)
        {
            DraggableSushi draggableSushi = sushi.GetComponentInChildren<DraggableSushi>();
            Deregister(draggableSushi);
        }

        void Deregister(DraggableSushi draggableSushi)
        {
            draggableSushi.m_ClickedUpTch -= OnSushiClicked;
            draggableSushi.m_DraggedStartTch -= OnSushiDragged;
        }

        void OnSushiClicked(Touchable draggableSushi)
        {
            // A click while more than one finger touches the screen is ignored. Otherwise the
            // Sushi on the touched object's root goes to every click handler, in the order found
            // at Awake.
            if (Input.touchCount > 1)
            {
                return;
            }
            var sushi = draggableSushi.GetRoot().GetComponent<Sushi>();
            foreach (var clickHandler in clickHandlers)
            {
                clickHandler.OnSushiClick(sushi);
            }
        }

        void OnSushiDragged(Touchable draggableSushi)
        {
            var sushi = draggableSushi.GetRoot().GetComponent<Sushi>();
            foreach (var dragHandler in dragHandlers)
            {
                dragHandler.OnSushiDrag(sushi);
            }
        }

        /// <summary>
        /// Cancels every cancellable except the one that raised the event, compared by reference,
        /// so the winning interaction keeps its own state.
        /// </summary>
        void OnInteractionSuccess(IInteractionController interactionThatSucceeded)
        {
            var notCurrentOnes = cancellables.Where(c => c != interactionThatSucceeded);
            foreach (var cancellable in notCurrentOnes)
            {
                cancellable.CancelInteraction();
            }
        }

        /// <summary>
        /// Cancels every interaction, including one that has just succeeded.
        /// </summary>
        public void Cancel()
        {
            foreach (var cancellable in cancellables)
            {
                cancellable.CancelInteraction();
            }
        }

        /// <summary>
        /// Removes every subscription made in Awake and OnSushiCreated.
        /// </summary>
        void OnDestroy()
        {
            foreach (var draggableSushi in registeredSushis)
            {
                Deregister(draggableSushi);
            }

            foreach (var interactor in interactors)
            {
                interactor.OnInteractionSuccess -= OnInteractionSuccess;
            }

            foreach (var creator in sushiCreators)
            {
                creator.OnSushiCreated -= OnSushiCreated;
            }

            foreach (var sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed -= OnSushiDestroyed;
            }
        }
    }
}
