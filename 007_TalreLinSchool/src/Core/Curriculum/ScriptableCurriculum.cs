using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// The curriculum asset a product holds (its chapters, themes, sessions and activities come with the curriculum
    /// model).
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/School/Create ScriptableCurriculum", fileName = "Curriculum")]
    public class ScriptableCurriculum : ScriptableObject
    {
    }
}
