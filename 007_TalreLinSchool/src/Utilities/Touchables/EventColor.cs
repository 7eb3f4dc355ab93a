using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable an event carrying a colour, set up in the inspector.
/// </summary>
[Serializable]
public class EventColor : UnityEvent<Color>
{
}
