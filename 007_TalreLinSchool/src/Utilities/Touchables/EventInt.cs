using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying an int, set up in the inspector.
/// </summary>
[Serializable]
public class EventInt : UnityEvent<int>
{
}
