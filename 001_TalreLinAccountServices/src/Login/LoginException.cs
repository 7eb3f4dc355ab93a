using System;

namespace TalreLin.AccountServices.Login
{
    /// <summary>
    /// A sign-in that did not go through.
    /// </summary>
    public class LoginException : Exception
    {
        public LoginException(string message) : base(message)
        {
        }
    }
}
