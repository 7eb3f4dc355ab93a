using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying a position, set up in the inspector.
/// </summary>
[Serializable]
public class EventV3 : UnityEvent<Vector3>
{
}
