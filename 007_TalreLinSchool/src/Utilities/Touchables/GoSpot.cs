/*
 * Declares a DrageableSpot specialised on MonoBehaviour, adding no members.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.Touchables
{
    public class GoSpot : DrageableSpot<MonoBehaviour>{}
}
