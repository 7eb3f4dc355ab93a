/*
 * Wraps one serialized Unity asset of type T in a ScriptableObject; Unload releases it through
 * Resources.UnloadAsset and drops the reference.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.ResourceAsset
{
    public class ResourceAsset<T> : ScriptableObject where T : Object
    {
        [SerializeField]
        private T asset;
        public T Asset { get { return asset; } }

        public void Unload()
        {
           Resources.UnloadAsset(asset);
           asset = null;
        }
    }
}
