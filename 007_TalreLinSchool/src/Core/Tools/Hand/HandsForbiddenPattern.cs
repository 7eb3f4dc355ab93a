/*
 * Asset made from the editor's create menu, holding an ordered list of forbidden-pattern rules;
 * Hand2 references several and checks each rule in turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Hand
{
    [CreateAssetMenu(fileName = "HandForbiddenPatterns", menuName = "TalreLin/School/HandForbiddenPattern")]
    public class HandsForbiddenPattern : ScriptableObject
    {
        [SerializeField]
        private List<HandFallBackPattern> forbiddenPatterns = new ();

        public List<HandFallBackPattern> ForbiddenPatterns
        {
            get { return forbiddenPatterns; }
        }
    }
}
