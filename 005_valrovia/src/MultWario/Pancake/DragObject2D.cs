/*
 * Plain data for one drag: the object, its offset, the finger id, axis locks and a list of
 * recorded positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.MultWario.Pancake {
  public class DragObject2D {
    public GameObject dragObject;
    public Vector2 offset;
    public int fingerId;
    public Constraints constraints;

    /// <summary>
    /// Flags lets the axis locks combine, so All equals FreezeX | FreezeY, which is 3.
    /// </summary>
    [Flags]
    public enum Constraints {
      None = 0,
      FreezeX = 1 << 0,
      FreezeY = 1 << 1,
      All = FreezeX | FreezeY
    }

    public List<Vector2> dragPosList = new List<Vector2>();
  }
}
