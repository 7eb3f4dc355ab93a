/*
 * Serialized per-product switches for session goals: whether the system is used and whether goals
 * are imported from the teacher guide. Both are off by default and exposed through getters only.
 */
using System;
using Zenject;
using UnityEngine;

namespace TalreLin.School.Products
{
    [Serializable]
    public class SessionGoalsImportSettings
    {
        [SerializeField]
        private bool importSessionGoalsFromTeacherGuide = false;

        [SerializeField]
        private bool useSessionGoalsSystem = false;

        public bool ImportSessionGoalsFromTeacherGuide => importSessionGoalsFromTeacherGuide;

        public bool UseSessionGoalsSystem => useSessionGoalsSystem;
    }
}
