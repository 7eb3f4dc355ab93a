/*
 * Power-of-ten helpers for place values. GetPow10 turns a place into its multiplier and
 * GetPlaceValueUnits multiplies a count by it. GetMaxPlace and GetLog10 find the highest place of
 * a whole number by comparing it against 10 through 10^9.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Utilities
{
    public static class PlaceValueUtility
    {
        /// <summary>
        /// Goes through the float overload so negative places give fractions: count 3 at place 2
        /// gives 300, and at place -1 gives 0.3.
        /// </summary>
        public static float GetPlaceValueUnits(int count, int place)
        {
            return count * GetPow10((float)place);
        }

        /// <summary>
        /// Truncates each component to int, takes the largest and returns its digit count minus
        /// one, so (3, 13, 2) gives 1 and 1000 gives 3. Anything below 10, negatives included,
        /// gives 0, and values of 10^9 and above give 9. The ref argument is only read.
        /// </summary>
        public static int GetMaxPlace(ref Vector3 coordinates)
        {
            int max = int.MinValue;
            int xi = (int)coordinates.x;
            if (xi > max)
            {
                max = xi;
            }
            int yi = (int)coordinates.y;
            if (yi > max)
            {
                max = yi;
            }
            int zi = (int)coordinates.z;
            if (zi > max)
            {
                max = zi;
            }

            if (max < 1000000000)
            {
                if (max < 100000000)
                {
                    if (max < 10000000)
                    {
                        if (max < 1000000)
                        {
                            if (max < 100000)
                            {
                                if (max < 10000)
                                {
                                    if (max < 1000)
                                    {
                                        if (max < 100)
                                        {
                                            if (max < 10)
                                            {
                                                return 0;
                                            }

                                            return 1;
                                        }

                                        return 2;
                                    }

                                    return 3;
                                }

                                return 4;
                            }

                            return 5;
                        }

                        return 6;
                    }

                    return 7;
                }

                return 8;
            }

            return 9;
        }
        
        /// <summary>
        /// Same thresholds as GetMaxPlace, for a single int: 999 gives 2, 1000 gives 3, and every
        /// value below 10 gives 0.
        /// </summary>
        public static int GetLog10(int i)
        {
            if (i < 1000000000)
            {
                if (i < 100000000)
                {
                    if (i < 10000000)
                    {
                        if (i < 1000000)
                        {
                            if (i < 100000)
                            {
                                if (i < 10000)
                                {
                                    if (i < 1000)
                                    {
                                        if (i < 100)
                                        {
                                            if (i < 10)
                                            {
                                                return 0;
                                            }

                                            return 1;
                                        }

                                        return 2;
                                    }

                                    return 3;
                                }

                                return 4;
                            }

                            return 5;
                        }

                        return 6;
                    }

                    return 7;
                }

                return 8;
            }

            return 9;
        }
        
        /// <summary>
        /// Places 0 to 8 come from the table; 9 and above return 10^9, and negative places return
        /// -1.
        /// </summary>
        public static int GetPow10(int i)
        {
            switch (i)
            {
                case 8:
                    return 100000000;
                case 7:
                    return 10000000;
                case 6:
                    return 1000000;
                case 5:
                    return 100000;
                case 4:
                    return 10000;
                case 3:
                    return 1000;
                case 2:
                    return 100;
                case 1:
                    return 10;
                case 0:
                    return 1;
            }

            if (i < 9)
                return -1;

            return 1000000000;
        }

        /// <summary>
        /// Non-negative input is truncated and passed to the int overload, so 2.7 yields 100. Whole
        /// negatives from -1 to -8 return the matching fraction, and any other negative, such as -9
        /// or -0.5, returns -1.
        /// </summary>
        public static float GetPow10(float i)
        {
            if (i >= 0)
                return GetPow10((int)i);
            switch (i)
            {
                case -1:
                    return 0.1f;
                case -2:
                    return 0.01f;
                case -3:
                    return 0.001f;
                case -4:
                    return 0.0001f;
                case -5:
                    return 0.00001f;
                case -6:
                    return 0.000001f;
                case -7:
                    return 0.0000001f;
                case -8:
                    return 0.00000001f;
            }

            if (i >= 9)
                return 0;

            return -1;
        }
    }
}
