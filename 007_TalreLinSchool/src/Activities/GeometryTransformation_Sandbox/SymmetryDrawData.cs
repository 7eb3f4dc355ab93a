using System;
using UnityEngine;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    /// <summary>
    /// A snapshot of the symmetry drawing: its size and its pixels, row by row from the bottom-left. Two snapshots are
    /// equal when every pixel is.
    /// </summary>
    [Serializable]
    public class SymmetryDrawData
    {
        public int width;
        public int height;
        public Color[] pixels = new Color[0];

        public override bool Equals(object obj)
        {
            var other = obj as SymmetryDrawData;
            if (other == null || other.width != width || other.height != height || other.pixels.Length != pixels.Length)
            {
                return false;
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                if (pixels[i] != other.pixels[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return width * 31 + height;
        }
    }
}
