using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event with no argument, set up in the inspector.
/// </summary>
[Serializable]
public class EventVoid : UnityEvent
{
}
