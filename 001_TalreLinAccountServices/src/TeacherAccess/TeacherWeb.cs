using System;

namespace TalreLin.AccountServices.TeacherAccess
{
    /// <summary>
    /// The teacher's web pages.
    /// </summary>
    public static class TeacherWeb
    {
        /// <summary>
        /// The addresses of the teacher's home page and guide.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public string Home;
            public string TeacherGuide;
        }
    }
}
