/*
 * Empty ActivityController subclass; every member it has is inherited.
 */
using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.NoomTetris_MiniGame
{
    public class NoomTetrisMiniGame : ActivityController
    {
    }
}
