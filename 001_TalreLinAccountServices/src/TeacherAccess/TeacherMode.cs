using System;
using TalreLin.AccountServices.Utilities;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.TeacherAccess
{
    /// <summary>
    /// Whether the teacher's mode is on, and the teacher's choices to see the hand and its menu.
    /// Kept in the app storage, so they last from one activity and launch to the next.
    /// </summary>
    public class TeacherMode
    {
        private const string storageKey = "TeacherMode";

        private readonly IFullDataStorage storage;
        private readonly State state;

        public event Action<bool> onTeacherModeChanged;

        public TeacherMode(IFullDataStorage storage)
        {
            this.storage = storage;
            state = storage.GetSafe<State>(storageKey) ?? new State();
        }

        /// <summary>
        /// A change is told to onTeacherModeChanged.
        /// </summary>
        public bool Active
        {
            get => state.active;
            set
            {
                if (state.active == value)
                {
                    return;
                }
                state.active = value;
                Save();
                onTeacherModeChanged?.Invoke(value);
            }
        }

        public bool AllowSeeHand
        {
            get => state.allowSeeHand;
            set
            {
                state.allowSeeHand = value;
                Save();
            }
        }

        public bool AllowSeeHandMenu
        {
            get => state.allowSeeHandMenu;
            set
            {
                state.allowSeeHandMenu = value;
                Save();
            }
        }

        private void Save()
        {
            storage.Set(storageKey, state);
        }

        [Serializable]
        public class State
        {
            public bool active;
            public bool allowSeeHand;
            public bool allowSeeHandMenu;
        }
    }
}
