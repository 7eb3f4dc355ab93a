/*
 * Describes one curriculum activity as a Unity-serializable record: its name, configuration,
 * advancement and tool type, tracking flag and achievement names, plus a link to its owning
 * session. The constructor sets everything except the session, which is assigned later through the
 * internal setter. Curriculum and Index depend on that link. Equality and hashing use only name
 * and configuration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
	[Serializable]
	public class ActivityInfo : IEquatable<ActivityInfo>, IActivityInfo, IIndexedCurriculumNode, ICurriculumNode
	{
		[SerializeField]
		private string name;
		[SerializeField]
		private string configuration;
		[SerializeField]
		private ActivityAdvancementType advancementType;
		[SerializeField]
		private ActivityToolType toolType;
		[SerializeField]
		private bool trackingDisabled;
		[SerializeField]
		private List<string> achievements;
		/// <summary>
		/// SerializeReference lets Unity store whichever ISessionInfo implementation is assigned,
		/// not one fixed type.
		/// </summary>
		[SerializeReference]
		private ISessionInfo session;
		[SerializeField]
		private SandboxQuestions sandboxQuestions;

		public SandboxQuestions SandboxQuestions
		{
			get => sandboxQuestions;
			set => sandboxQuestions = value;
		}

		public int Index => IActivityInfoExtensions.GetIndex(this);
		public string Name => name;
		public string ConfigurationName => configuration;
		public ActivityAdvancementType AdvancementType => advancementType;
		public ActivityToolType ToolType => toolType;
		public bool TrackingDisabled => trackingDisabled;
		public List<string> Achievements => achievements;
		/// <summary>
		/// Needs Session to be assigned first, since the constructor leaves it null.
		/// </summary>
		public ICurriculum Curriculum => session.Curriculum;

		public ISessionInfo Session
		{
			get => session;
			internal set => session = value;
		}

		public ActivityInfo(string name, string configuration, ActivityAdvancementType advancementType, ActivityToolType toolType, ActivityTrackingMode trackingMode, IEnumerable<string> achievements = null)
		{
			this.name = name;
			this.configuration = configuration;
			this.advancementType = advancementType;
			this.toolType = toolType;
			// Only the Disabled mode sets the flag; every other mode leaves tracking on.
			this.trackingDisabled = trackingMode == ActivityTrackingMode.Disabled;
			// Copies the given sequence into a new list; null yields an empty list.
			this.achievements = achievements != null ? new List<string>(achievements) : new List<string>();
		}

		public override string ToString() => new StringBuilder()
			.Append(this.FullyQualifiedNameWithTracking())
			.Append(' ')
			.Append(AdvancementType)
			.ToString();

		#region Equality comparison

		public bool Equals(ActivityInfo other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Activities with the same name and configuration are equal even when tool type,
			// achievements or session differ.
			return string.Equals(name, other.name) && string.Equals(configuration, other.configuration);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, null)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact runtime type, so a subclass instance never equals a base
			// instance.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((ActivityInfo)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Null strings hash as 0, and multiplying by 397 spreads the name hash before the
				// XOR.
				return ((name != null ? name.GetHashCode() : 0) * 397) ^ (configuration != null ? configuration.GetHashCode() : 0);
			}
		}

		/// <summary>
		/// object.Equals handles null on either side, then calls the overridden Equals.
		/// </summary>
		public static bool operator ==(ActivityInfo left, ActivityInfo right) => Equals(left, right);

		public static bool operator !=(ActivityInfo left, ActivityInfo right) => !Equals(left, right);

		#endregion
	}
}
