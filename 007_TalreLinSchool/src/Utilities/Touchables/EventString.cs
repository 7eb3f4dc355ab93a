using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying a string, set up in the inspector.
/// </summary>
[Serializable]
public class EventString : UnityEvent<string>
{
}
