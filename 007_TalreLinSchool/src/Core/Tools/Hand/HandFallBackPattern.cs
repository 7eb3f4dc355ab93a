/*
 * One rule: a finger pattern Hand2 must not show, a label, and the patterns it may show instead,
 * one picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Hand
{
    [System.Serializable]
    public class HandFallBackPattern
    {
        [SerializeField] private string name;
        [SerializeField] private HandPattern forbiddenPattern;
        [SerializeField] private List<HandPattern> fallbacks = new ();
        
        public string Name => name;
        public HandPattern ForbiddenPattern => forbiddenPattern;
        public List<HandPattern> Fallbacks => fallbacks;
    }
}
