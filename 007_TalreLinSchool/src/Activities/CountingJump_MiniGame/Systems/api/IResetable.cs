namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems.api
{
    /// <summary>Put back to a new game's state by the ResetSystem.</summary>
    public interface IResetable
    {
        void OnReset();
    }
}
