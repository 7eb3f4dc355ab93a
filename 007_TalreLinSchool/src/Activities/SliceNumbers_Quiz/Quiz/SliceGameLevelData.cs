using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Quiz
{
    /// <summary>
    /// The slice game's level asset; the quiz builds its waves from its config and reads nothing from it.
    /// </summary>
    public class SliceGameLevelData : ScriptableObject
    {
    }
}
