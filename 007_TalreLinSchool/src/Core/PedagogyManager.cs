using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Menus.ControlPanel;
using Zenject;

namespace TalreLin.School.Core
{
    /// <summary>
    /// The pedagogy of a product (bound in the product context); its settings come from the product:
    /// the highest number taught in each chapter and how the activities' number input starts.
    /// </summary>
    public class PedagogyManager
    {
        [Serializable]
        public class Settings
        {
            public bool startWithInputToolWrite;
            /// <summary>Above this highest number, the input starts with pipeDefaultTool.</summary>
            public int pipeStartInputToolThreshold;
            public ControlPanelInputPipeController.Style pipeDefaultTool;
            /// <summary>The pedagogy of each chapter, in chapter order.</summary>
            public List<Pedagogy> chapters = new List<Pedagogy>();
        }

        [Serializable]
        public class Pedagogy
        {
            /// <summary>The highest number taught.</summary>
            public int max;
        }

        [InjectOptional]
        private Settings settings;

        /// <summary>
        /// The pedagogy of the chapter of that human index (1 for the first); an empty one for a
        /// chapter the product does not describe.
        /// </summary>
        public Pedagogy GetPedagogyForChapter(int chapterHumanIndex)
        {
            var chapters = settings?.chapters ?? new List<Pedagogy>();
            return chapterHumanIndex >= 1 && chapterHumanIndex <= chapters.Count ? chapters[chapterHumanIndex - 1] : new Pedagogy();
        }

        /// <summary>
        /// The highest number taught in the year; 0 when the product describes no chapter.
        /// </summary>
        public int GetMaxNumberForAllYear()
        {
            var chapters = settings?.chapters ?? new List<Pedagogy>();
            return chapters.Count == 0 ? 0 : chapters.Max(c => c.max);
        }
    }
}
