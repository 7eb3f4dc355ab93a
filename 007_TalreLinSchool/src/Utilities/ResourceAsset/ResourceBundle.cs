/*
 * Named lookup of Resources paths that loads assets by identifier. At runtime the entries live in
 * a dictionary. Unity's serialization callbacks copy it into the serialized list before saving and
 * back out after loading, since Unity cannot serialize a Dictionary. Both Load overloads check the
 * identifier, get its path from the overridable GetPath and load it with Resources.Load; they
 * throw ArgumentException if the identifier is unknown or nothing is found at the path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace TalreLin.School.Utilities.ResourceAsset
{
    [CreateAssetMenu(menuName = "We Want To Create/Resources/ResourceBundle", fileName = "ResourceBundle")]
    public class ResourceBundle : ScriptableObject, ISerializationCallbackReceiver, IResourceBundle
    {
        [SerializeField]
        private List<ResourceAddress> addresses;

        /// <summary>
        /// Created by the serialization callbacks; the other members use it without a null check.
        /// </summary>
        private Dictionary<string, string> addressMap;

        protected virtual string GetPath(string identifier)
        {
            return addressMap[identifier];
        }

        public void Clear()
        {
            addressMap.Clear();
        }

        public virtual void Add(string identifier, string path)
        {
            // Adding an identifier that already exists overwrites its path.
            addressMap[identifier] = path;
        }

        public virtual bool Remove(string identifier)
        {
            return addressMap.Remove(identifier);
        }

        public virtual bool ContainsKey(string identifier)
        {
            return addressMap.ContainsKey(identifier);
        }

        public virtual UnityEngine.Object Load(string identifier)
        {
            if (!addressMap.ContainsKey(identifier))
            {
                throw new ArgumentException("The resource identifier " + identifier + " could not be found");
            }

            var path = GetPath(identifier);
            UnityEngine.Object asset = Resources.Load(path);

            // Unity's bool conversion counts both null and destroyed objects as missing.
            if (!asset)
            {
                throw new ArgumentException("The resource path for identifier " + identifier + " is invalid: " + path);
            }

            return asset;
        }

        public virtual T Load<T>(string identifier) where T : UnityEngine.Object
        {
            if (!addressMap.ContainsKey(identifier))
            {
                throw new ArgumentException("The resource identifier " + identifier + " could not be found");
            }

            var path = GetPath(identifier);
            T asset = Resources.Load<T>(GetPath(identifier));

            if (!asset)
            {
                throw new ArgumentException("The resource path for identifier " + identifier + " is invalid: " + path);
            }

            return asset;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (addressMap == null)
            {
                addressMap = new Dictionary<string, string>();
            }

            if (addresses == null)
            {
                addresses = new List<ResourceAddress>(addressMap.Count);
            }

            // The list is rebuilt from the dictionary on every save, so removed entries are not
            // written.
            addresses.Clear();

            foreach (var valuePair in addressMap)
            {
                // Convert the dictionary into a serializable format
                addresses.Add(new ResourceAddress
                {
                    identifier = valuePair.Key,
                    path = valuePair.Value
                });
            }
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (addressMap == null)
            {
                addressMap = new Dictionary<string, string>();
            }

            // If the list holds the same identifier twice, the later path wins.
            foreach (var ca in addresses)
            {
                // Convert the list into a dictionary format
                addressMap[ca.identifier] = ca.path;
            }

            // The list is emptied after copying, so the dictionary is the only live store until
            // the next save rebuilds the list.
            addresses.Clear();
        }

        [Serializable]
        public struct ResourceAddress
        {
            public string identifier;
            public string path;
        }
    }
}
