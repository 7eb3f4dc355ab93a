using System;

namespace TalreLin.School.Utilities
{
    /// <summary>
    /// A data table (csv) that does not have the expected shape.
    /// </summary>
    public class ParsingException : Exception
    {
        public ParsingException(string message) : base(message)
        {
        }
    }
}
