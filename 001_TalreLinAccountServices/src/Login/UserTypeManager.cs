using System;
using TalreLin.AccountServices.Utilities;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.Login
{
    /// <summary>
    /// The type of the signed-in user, kept in the app storage so it outlives the session.
    /// </summary>
    public class UserTypeManager : IUserTypeManager
    {
        private const string storageKey = "UserType";

        private readonly IFullDataStorage storage;

        public UserTypeManager(IFullDataStorage storage)
        {
            this.storage = storage;
        }

        /// <summary>
        /// Player while nothing (readable) is saved.
        /// </summary>
        public UserType UserType
        {
            get => storage.GetSafe<State>(storageKey)?.userType ?? UserType.Player;
            set => storage.Set(storageKey, new State { userType = value });
        }

        [Serializable]
        public class State
        {
            public UserType userType;
        }
    }
}
