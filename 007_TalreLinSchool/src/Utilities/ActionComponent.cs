using System;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    /// <summary>
    /// Keeps the action a view runs (a hub card's or session's click), for code that finds it on the object.
    /// </summary>
    public class ActionComponent : MonoBehaviour
    {
        public Action action;
    }
}
