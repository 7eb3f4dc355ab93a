using System;

namespace Ralvania.CloudStorage
{
    /// <summary>
    /// The cloud storage refuses this version of the app.
    /// </summary>
    public class OutdatedClientException : Exception
    {
        public OutdatedClientException(string message) : base(message)
        {
        }
    }
}
