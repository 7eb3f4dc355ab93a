/*
 * Converts treatment dates between ISO-style UTC strings and DateTime values. Treatment is filled
 * from JSON through its string fields. After deserialization it parses those strings into the
 * DateTime fields. TreatmentArray wraps an array of treatments so it can be read as one JSON
 * object.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace TalreLin.Treatments {
    public class JsonSerializationUtils {
        public static DateTime FromStringUTC(string value) {
            // DateTime.Parse uses the current culture. ToUniversalTime then converts the result to
            // UTC.
            return DateTime.Parse(value).ToUniversalTime();
        }

        public static string ToStringUTC(DateTime dt) {
            // "FFF" drops trailing zeros in the fraction, so a whole second gives "…:05Z" with no
            // fraction.
            return dt.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.FFFZ", CultureInfo.InvariantCulture);
        }

        public static int MillisecondsDifference(DateTime dt1, DateTime dt2) {
            return System.Math.Abs(new TimeSpan(dt1.Ticks - dt2.Ticks).Milliseconds);
        }
    }

    /// <summary>
    /// Unity's JsonUtility does not serialize DateTime, so the JSON dates arrive in start and end.
    /// startDate and endDate are derived from them.
    /// </summary>
    [Serializable]
    public class Treatment : ISerializationCallbackReceiver {
        public string name;
        public string source;
        public string medium;
        public string account_id;

        public DateTime startDate;
        public DateTime endDate;

        public string start;
        public string end;

        public void OnBeforeSerialize() {
            throw new Exception("Not implemented");
        }

        public void OnAfterDeserialize() {
            // An empty or missing string leaves the matching DateTime at its default value.
            if (!string.IsNullOrEmpty(start)) {
                startDate = JsonSerializationUtils.FromStringUTC(start);
            }

            if (!string.IsNullOrEmpty(end)) {
                endDate = JsonSerializationUtils.FromStringUTC(end);
            }
        }
    }

    [Serializable]
    public class TreatmentArray {
        public Treatment[] treatments;
    }
}
