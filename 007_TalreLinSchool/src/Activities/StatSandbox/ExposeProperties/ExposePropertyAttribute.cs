/*
 * Marker attribute with no data that can be placed only on properties.
 */
using System;

namespace TalreLin.School.Activities.StatSandbox.ExposeProperties
{
	[AttributeUsage( AttributeTargets.Property )]
	public class ExposePropertyAttribute : Attribute
	{
	}

}
