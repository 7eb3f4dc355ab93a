/*
 * Trash raises onTrashed with the serialized root, then destroys that root, which is not
 * necessarily this component's own GameObject.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Activities.FractionShape_Sandbox.Trashable
{
    public class Trashable : MonoBehaviour, ITrashable
    {
        [SerializeField]
        private GameObject root;

        public event Action<GameObject> onTrashed;

        public void Trash()
        {
            onTrashed?.Invoke(root);

            Destroy(root);
        }
    }
}
