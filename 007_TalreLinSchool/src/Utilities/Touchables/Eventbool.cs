using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying a bool, set up in the inspector.
/// </summary>
[Serializable]
public class Eventbool : UnityEvent<bool>
{
}
