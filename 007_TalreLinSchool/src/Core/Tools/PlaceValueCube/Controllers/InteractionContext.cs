/*
 * Coordinates the interaction controllers found under this object so that one interaction
 * dominates at a time. Start subscribes to each child controller's start and end events and marks
 * every controller idle. When one starts, any other cancellable controller that is mid-interaction
 * is cancelled and every other modal controller is blocked. When it ends, those modals are
 * unblocked. OnDestroy detaches the same handlers.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;

    public class InteractionContext : MonoBehaviour
    {
        private Dictionary<IInteractionController, bool> interactingMap = new Dictionary<IInteractionController, bool>();

        private IInteractionController[] interactors;

        private ICancellableInteractionController[] cancellables;

        private IModalInteractionController[] modals;

        private void Start()
        {
            // GetComponentsInChildren also returns components on this GameObject itself, so a
            // controller placed here is managed too.
            interactors = GetComponentsInChildren<IInteractionController>();

            foreach (var controller in interactors)
            {
                controller.OnInteractionStart += OnInteractionStart;
                controller.OnInteractionEnd += OnInteractionEnd;

                interactingMap[controller] = false;
            }

            // Both arrays are filtered from the same array, so every cancellable controller also
            // has an entry in interactingMap and the lookup in OnInteractionStart always finds it.
            cancellables = interactors.OfType<ICancellableInteractionController>().ToArray();
            modals = interactors.OfType<IModalInteractionController>().ToArray();
        }

        private void OnDestroy()
        {
            foreach (var controller in interactors)
            {
                controller.OnInteractionStart -= OnInteractionStart;
                controller.OnInteractionEnd -= OnInteractionEnd;

                interactingMap.Remove(controller);
            }
        }

        private void OnInteractionStart(IInteractionController i)
        {
            interactingMap[i] = true;
            var cancellables = this.cancellables.Where(c => c != i && interactingMap[c]);
            foreach (var cancellable in cancellables)
                cancellable.CancelInteraction();

            var modals = this.modals.Where(m => m != i);
            foreach (var modal in modals)
                modal.BlockInteraction();
        }

        private void OnInteractionEnd(IInteractionController i)
        {
            interactingMap[i] = false;

            var modals = this.modals.Where(m => m != i);
            foreach (var modal in modals)
                modal.UnblockInteraction();
        }
    }
}
