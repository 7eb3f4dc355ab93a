using UnityEngine;

/// <summary>
/// Base of a place where a dragged <typeparamref name="T"/> can be set down.
/// </summary>
public class DrageableSpot<T> : MonoBehaviour where T : MonoBehaviour
{
}
