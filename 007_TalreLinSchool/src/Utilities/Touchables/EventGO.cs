using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying a GameObject, set up in the inspector.
/// </summary>
[Serializable]
public class EventGO : UnityEvent<GameObject>
{
}
