/*
 * Holds a profile's metadata entries with a modification time, converting them to and from bytes
 * through Unity's JSON serializer and the shared encoding utility, and writing them back onto a
 * profile. Equality and hashing depend only on the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvania.CloudStorage.Utilities;
using Ralvania.Profiles;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Profiles.Metadata {
	[Serializable]
	public class ProfileCloudMetadata : IEquatable<ProfileCloudMetadata> {
		[SerializeReference] private List<IProfileMetadata> data = new List<IProfileMetadata>();

		/// <summary>
		/// Kept as text from DateTime.ToString and read back with DateTime.Parse, both using the
		/// current culture's format.
		/// </summary>
		[SerializeReference] private string lastModified = DateTime.MinValue.ToString();

		[JsonIgnore]
		public IEnumerable<IProfileMetadata> Data => data;
		[JsonIgnore]
		public DateTime LastModified {
			get => DateTime.Parse(lastModified);
			set => lastModified = value.ToString();
		}

        public ProfileCloudMetadata() { }
		public ProfileCloudMetadata(IProfile profile, DateTime lastModified) {
			data = new List<IProfileMetadata>();
			data.AddRange(profile.Metadata);
			this.lastModified = lastModified.ToString();
		}

		public IEnumerable<byte> ToBytes() {
			return EncodingUtility.GetBytes(JsonUtility.ToJson(this));
		}

		public static ProfileCloudMetadata FromBytes(byte[] bytes) {
			return JsonUtility.FromJson<ProfileCloudMetadata>(EncodingUtility.GetString(bytes));
		}

		/// <summary>
		/// Replaces every profile entry whose type also appears in this data, then appends all of
		/// this data; with profile A,B and data A2,C the result is B,A2,C.
		/// </summary>
		public void ApplyTo(IProfile profile) {
			var types = data.Select(x => x.GetType()).Where(y => profile.Metadata.Any(p => p.GetType() == y));
			profile.Metadata.RemoveAll(x => types.Contains(x.GetType()));
			profile.Metadata.AddRange(data);
		}

		/// <summary>
		/// Returns the first entry of type T, or default when none matches.
		/// </summary>
		public T Get<T>() where T : IProfileMetadata {
			return data.OfType<T>().FirstOrDefault();
		}

		#region Equatable

		public bool Equals(ProfileCloudMetadata other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}

			if (ReferenceEquals(this, other)) {
				return true;
			}

			// The modification time is not compared.
			return data.SequenceEqual(other.data);
		}

		public override bool Equals(object obj) {
			return obj is ProfileCloudMetadata other && Equals(other);
		}

		public override int GetHashCode() {
			unchecked {
				var hash = 19;
				foreach (var foo in data) {
					// Null entries add 1, so the hash follows the same order-sensitive sequence
					// that Equals compares.
					hash = hash * 31 + (foo != null ? foo.GetHashCode() : 1);
				}

				return hash;
			}
		}

		public static bool operator ==(ProfileCloudMetadata left, ProfileCloudMetadata right) {
			return Equals(left, right);
		}

		public static bool operator !=(ProfileCloudMetadata left, ProfileCloudMetadata right) {
			return !Equals(left, right);
		}

		#endregion
	}
}
