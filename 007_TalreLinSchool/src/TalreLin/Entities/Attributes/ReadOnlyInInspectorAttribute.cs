using System;
using UnityEngine;

namespace TalreLin.Entities.Attributes
{
    /// <summary>
    /// Shows a serialized field in the inspector without letting it be edited there.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyInInspectorAttribute : PropertyAttribute
    {
    }
}
