/*
 * Sends one pause flag to three Box components, so all their cubes' physics freeze or resume
 * together.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValue
{
    public class PlaceValueBoxes : MonoBehaviour
    {
        [SerializeField]
        Box boxUnite, boxDizaine, boxCentaine;

        public void PauseBoxes(bool _pause)
        {
            boxUnite.PauseCube(_pause);
            boxDizaine.PauseCube(_pause);
            boxCentaine.PauseCube(_pause);
        }
    }
}
