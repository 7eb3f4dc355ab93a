/*
 * Lists the hub screens from Main at 0 through Report at 9, including basic and intermediate
 * session screens and several listing screens.
 */
using TalreLin.School.Hub.Views;
using Humanizer;
using UnityEngine;
using VALROVIA.Views.Instantiation;

namespace TalreLin.School.Hub.Navigation
{
    public enum ScreenType
    {
        Main,
        SessionBasic,
        SessionIntermediate,
        StartedSessions,
        StartedSandboxes,
        DefaultSandboxes,
        AllUsedQuizzesInLD,
        AllSessions,
        CompleteBooks,
        Report,
    }
}
