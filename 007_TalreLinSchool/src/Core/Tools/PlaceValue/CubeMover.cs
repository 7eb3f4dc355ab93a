/*
 * Component holding an inspector-assigned cube Rigidbody reference.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValue {
    public class CubeMover : MonoBehaviour
    {
        [SerializeField]
        Rigidbody cubeRigidbody;

        void Update()
        {

        }
    }
}
