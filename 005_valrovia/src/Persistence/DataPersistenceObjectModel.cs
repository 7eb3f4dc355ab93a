using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Persistence
{
    /// <summary>
    /// The content of one storage file: every key with its value, each value saved with its type.
    /// </summary>
    [Serializable]
    public class DataPersistenceObjectModel
    {
        [SerializeField]
        private Dictionary<string, object> data = new Dictionary<string, object>();

        /// <summary>
        /// The live dictionary: changes made to it are the model's changes.
        /// </summary>
        public IDictionary<string, object> GetData()
        {
            return data;
        }
    }
}
