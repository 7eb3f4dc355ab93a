/*
 * Handler signature receiving, as a bool, whether demo mode is on.
 */
using TalreLin.School.Hub.Navigation;
using UnityEngine;

namespace TalreLin.School.Demo
{
    public delegate void DemoModeEvent(bool isDemoMode);
}
