/*
 * Serialized per-product switches for sandbox questions: whether the system is used, whether
 * questions are imported from the teacher guide, and whether they contain multiple elements. All
 * default to off and are exposed through getters only.
 */
using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    [Serializable]
    public class SandboxQuestionsImportSettings
    {
        [SerializeField]
        private bool importSandboxQuestionsFromTeacherGuide = false;

        [SerializeField]
        private bool useSandboxQuestionsSystem = false;

        [SerializeField]
        private bool containMultipleElements = false;

        public bool ImportSandboxQuestionsFromTeacherGuide => importSandboxQuestionsFromTeacherGuide;

        public bool UseSandboxQuestionsSystem => useSandboxQuestionsSystem;

        public bool ContainMultipleElements => containMultipleElements;
    }
}
