using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.Treatments {
    public class HttpQueryString {

        Dictionary<string, object> contents = new Dictionary<string, object>();

        public HttpQueryString() { }

        public string this[string name] {
            get { return Get(name); }
            set { Set(name, value); }
        }

        public virtual string Get(string name) {
            // A missing key gives null, while a key that is present but set to null gives "".
            if (!contents.ContainsKey(name)) {
                return null;
            }
            contents.TryGetValue(name, out var result);
            return result == null ? "" : result.ToString();
        }

        public virtual void Set(string name, string value) {
            contents[name] = value;
        }

        public virtual string[] AllKeys => contents.Keys.ToArray();

        public override string ToString() {

            // Pairs appear in the dictionary's enumeration order. Each value goes through Get, so
            // a null value is written as an empty string.
            var kvpStrings =  contents.Select(kvp => kvp.Key + "=" + WWW.EscapeURL(Get(kvp.Key))).ToArray();
            return string.Join("&", kvpStrings);
        }
    }
}
