/*
 * Mutable struct that pairs a DateTime with an integer sign field.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.NumberSound
{

    public struct SignedDateTime
    {

        public DateTime dateTime;
        public int sign;
    };

}
