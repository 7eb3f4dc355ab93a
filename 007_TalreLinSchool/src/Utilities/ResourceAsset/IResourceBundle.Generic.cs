/*
 * Typed bundle whose Load hides the base Load and returns a T.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities.ResourceAsset
{
    public interface IResourceBundle<T> : IResourceBundle where T : UnityEngine.Object
    {
        new T Load(string identifier);
    }
}
