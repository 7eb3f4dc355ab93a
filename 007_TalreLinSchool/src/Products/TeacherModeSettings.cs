using System;

namespace TalreLin.School.Products
{
    /// <summary>
    /// A product's teacher-mode settings, held by the product with its other settings.
    /// </summary>
    [Serializable]
    public class TeacherModeSettings
    {
    }
}
