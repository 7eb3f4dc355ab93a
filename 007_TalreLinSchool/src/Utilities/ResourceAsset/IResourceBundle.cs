/*
 * Maps identifiers to resource paths: add an entry, remove one with a success flag, test
 * membership, clear all entries, and load an object by identifier, untyped or as T.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities.ResourceAsset
{
    public interface IResourceBundle
    {
        void Clear();

        void Add(string identifier, string path);

        bool Remove(string identifier);

        bool ContainsKey(string identifier);

        UnityEngine.Object Load(string identifier);

        T Load<T>(string identifier) where T : UnityEngine.Object;
    }
}
