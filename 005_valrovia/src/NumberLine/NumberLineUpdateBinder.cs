/*
 * Connects a requester component to the number line. When Zenject injects the controller, the
 * binder registers the requester found on the assigned component's GameObject, and it unregisters
 * it again on destruction.
 */
using Zenject;
using UnityEngine;

namespace VALROVIA.NumberLine
{

    public class NumberLineUpdateBinder : MonoBehaviour
    {
        [SerializeField] private MonoBehaviour monoBehaviour;
        INumberLineUpdatedRequester numberLineUpdatedRequester = null;
        INumberLineUpdatedRequesterController numberLineUpdatedRequesterController;

        private INumberLineUpdatedRequester GetRequester()
        {
            if (numberLineUpdatedRequester == null)
            {
                // Cached once found; while the lookup returns null it is repeated on each call.
                numberLineUpdatedRequester = monoBehaviour.GetComponent<INumberLineUpdatedRequester>();
            }
            return numberLineUpdatedRequester;
        }


        [Inject]
        private void InjectNumberLineUpdatedRequester(INumberLineUpdatedRequesterController _numberLineUpdatedRequesterController)
        {
            numberLineUpdatedRequesterController = _numberLineUpdatedRequesterController;
            numberLineUpdatedRequesterController.RegisterNumberLineUpdatedRequester(GetRequester());
        }

        private void OnDestroy()
        {
            // Skips unregistering when injection never ran or no requester exists on the object.
            if (GetRequester() != null && numberLineUpdatedRequesterController != null)
            {
                numberLineUpdatedRequesterController.UnRegisterNumberLineUpdatedRequester(GetRequester());
            }
        }
    }
}
