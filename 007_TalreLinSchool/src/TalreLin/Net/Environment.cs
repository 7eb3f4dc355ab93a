/*
 * Lets a URI be set per environment in Unity assets. Environment is an empty ScriptableObject used
 * only as an identity key. EnvironmentUri holds a chosen environment and a list of
 * environment-to-URI cases. EnvironmentScriptableUri exposes one EnvironmentUri as an asset. Uri
 * parses its serialized string after loading and keeps any parse exception in Fault instead of
 * throwing. Reading Value follows this chain down to a System.Uri.
 */
using System;
using System.Linq;
using UnityEngine;

namespace TalreLin.Net
{
    [CreateAssetMenu(menuName = "TalreLin/Net/Create Environment", fileName = "Environment", order = 0)]
    public class Environment : ScriptableObject
    {
        public Environment()
        {
        }
    }

    [CreateAssetMenu(menuName = "TalreLin/Create EnvironmentScriptableUri", fileName = "EnvironmentScriptableUri",
        order = 0)]
    public class EnvironmentScriptableUri : ScriptableObject, IUri
    {
        [SerializeField] private EnvironmentUri value;

        public EnvironmentScriptableUri()
        {
        }

        /// <summary>
        /// Forwards to the serialized EnvironmentUri, which does the environment lookup.
        /// </summary>
        public System.Uri Value => value.Value;
    }

    [Serializable]
    public class EnvironmentUri : IUri
    {
        [SerializeField] private Environment environment;

        public Environment Environment
        {
            get => environment;
            set => environment = value;
        }

        [SerializeField] private System.Collections.Generic.List<Case> cases;

        
        public System.Uri Value =>
            Select(Environment).Value;

        /// <summary>
        /// Cases are matched by reference, so the exact Environment asset must be used. First
        /// throws InvalidOperationException when no case matches. The Value taken from the match
        /// may be null if its string failed to parse.
        /// </summary>
        private Uri Select(Environment environment) =>
            cases
                .Where(c => c.environment == environment)
                .Select(c => c.uri)
                .First();

        [Serializable]
        private class Case
        {
            /// <summary>
            /// This is the Uri type declared below in this namespace, not System.Uri.
            /// </summary>
            public Uri uri;
            public Environment environment;
        }
    }

    [Serializable]
    public class Uri : ISerializationCallbackReceiver, IUri
    {
        [SerializeField] private string uri;

        public System.Uri Value { get; private set; }

        public Exception Fault { get; private set; }

        public void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// Unity calls this after loading serialized data. For example, a relative string such as
        /// "api/v1" makes the System.Uri constructor throw UriFormatException; that exception is
        /// stored in Fault and Value is not reassigned.
        /// </summary>
        public void OnAfterDeserialize()
        {
            try
            {
                Value = new System.Uri(uri);
                Fault = null;
            }
            catch (Exception exception)
            {
                Fault = exception;
            }
        }
    }
}
