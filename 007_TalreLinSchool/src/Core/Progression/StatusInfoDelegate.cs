/*
 * Callback signature that takes one StatusInfo and returns nothing, usable as an event type.
 */
using TalreLin.School.Core.Achievements;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;
using Newtonsoft.Json;
using VALROVIA.Json;

namespace TalreLin.School.Core.Progression
{
    public delegate void StatusInfoDelegate(StatusInfo statusInfo);
}
