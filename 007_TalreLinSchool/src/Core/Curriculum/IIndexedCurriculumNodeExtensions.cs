namespace TalreLin.School.Core.Curriculum
{
    public static class IIndexedCurriculumNodeExtensions
    {
        /// <summary>
        /// Index counted from 1, as shown to people and used in asset names.
        /// </summary>
        public static int GetHumanIndex(this IIndexedCurriculumNode node)
        {
            return node.Index + 1;
        }
    }
}
