using System;
using TalreLin.AccountServices.Login;
using UnityEngine;
using VALROVIA.Backend.UserBackend;

namespace TalreLin.AccountServices.Backend
{
    /// <summary>
    /// A signed-in account as the backend gives it: its Id, its name and whether it is a student's or a teacher's.
    /// </summary>
    [Serializable]
    public class UserInfo : IUserInfo
    {
        [SerializeField] private string id;
        [SerializeField] private string name;
        [SerializeField] private UserType userType;

        public UserInfo(string id, string name, UserType userType)
        {
            this.id = id;
            this.name = name;
            this.userType = userType;
        }

        public string Id => id;
        public string Name => name;
        public UserType UserType => userType;

        public override string ToString() => userType + " " + name + "[" + id + "]";
    }
}
