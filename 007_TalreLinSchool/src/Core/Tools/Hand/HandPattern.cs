/*
 * Stores which of five fingers are raised and converts between flags, an index list and a bool
 * array, all in thumb, index, middle, ring, pinky order. Hand2 builds one from its chosen indices
 * to test it against forbidden rules and reads fallbacks back as index lists.
 */
using System.Collections.Generic;
using UnityEngine.Serialization;

namespace TalreLin.School.Core.Tools.Hand
{
    using System;
    using UnityEngine;

    [Serializable]
    public class HandPattern
    {
        [SerializeField] private bool thumb;
        [SerializeField] private bool index;
        [SerializeField] private bool middle;
        [SerializeField] private bool ring;
        [SerializeField] private bool pinky;
        
        public bool Thumb => thumb;
        public bool Index => index;
        public bool Middle => middle;
        public bool Ring => ring;
        public bool Pinky => pinky;

        /// <summary>
        /// With every default left false the hand has no finger raised.
        /// </summary>
        public HandPattern(bool _thumb = false, bool _index = false, bool _middle = false, bool _ring = false,
            bool _pinky = false)
        {
            thumb = _thumb;
            index = _index;
            middle = _middle;
            ring = _ring;
            pinky = _pinky;
        }

        public HandPattern(List<int> _fingersOn)
        {
            // Indices outside 0 to 4 are ignored and duplicates change nothing, so [3, 0, 3] gives
            // thumb and ring.
            if (_fingersOn.Contains(0))
            {
                thumb = true;
            }

            if (_fingersOn.Contains(1))
            {
                index = true;
            }

            if (_fingersOn.Contains(2))
            {
                middle = true;
            }

            if (_fingersOn.Contains(3))
            {
                ring = true;
            }

            if (_fingersOn.Contains(4))
            {
                pinky = true;
            }
        }
        
        public HandPattern(bool[] _pattern)
        {
            // An array of any other length leaves all five flags false.
            if (_pattern.Length == 5)
            {
                thumb = _pattern[0];
                index = _pattern[1];
                middle = _pattern[2];
                ring = _pattern[3];
                pinky = _pattern[4];
            }
        }

        /// <summary>
        /// Always ascending: thumb and ring give [0, 3], matching the sorted lists Hand2 builds.
        /// </summary>
        public List<int> GetSortedFingers()
        {
            List<int> l = new List<int>();

            if (thumb)
            {
                l.Add(0);
            }
            
            if (index)
            {
                l.Add(1);
            }
            
            if (middle)
            {
                l.Add(2);
            }
            
            if (ring)
            {
                l.Add(3);
            }
            
            if (pinky)
            {
                l.Add(4);
            }

            return l;
        }

        public bool[] GetSortedPattern()
        {
            return new bool[] { thumb, index, middle, ring, pinky};
        }

        public bool ComparePattern(HandPattern _pattern)
        {
            // True only when all five flags are equal; a pattern with extra fingers raised does
            // not match.
            bool b = true;
            bool[] p = this.GetSortedPattern();
            bool[] comparingPattern = _pattern.GetSortedPattern();
            
            for (int i = 0; i < p.Length; i++)
            {
                if (p[i] != comparingPattern[i])
                {
                    b = false;
                    break;
                }
            }

            return b;
        }
    }
}
