/*
 * Enumerates book kinds with fixed integer values from 0 to 20 and is marked [Serializable].
 */
using System;
using UnityEngine;

namespace TalreLin.School.Books
{
    [Serializable]
    public enum BookName
    {
        Conversation = 0,
        Work = 1,
        Work_Answers = 2,
        Work2 = 3,
        Work2_Answers = 4,
        Work3 = 5,
        Work3_Answers = 6,
        PrintOuts = 7,
        Story1 = 8,
        Story2 = 9,
        Story3 = 10,
        Story4 = 11,
        Story5 = 12,
        Story6 = 13,
        Story7 = 14,
        Story8 = 15,
        Story9 = 16,
        Story10 = 17,
        Image = 18,
        Opening = 19,
        RichTasks = 20,
        /// <summary>
        /// Unknown has no explicit value, so it takes 21, one past RichTasks.
        /// </summary>
        Unknown
    }
}
