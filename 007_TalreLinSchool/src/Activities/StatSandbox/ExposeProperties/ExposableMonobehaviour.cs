/*
 * Empty MonoBehaviour base class that ImagePhotoshop derives from.
 */
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.ExposeProperties
{
	public class ExposableMonobehaviour : MonoBehaviour
	{
	}
}
