namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems.api
{
    /// <summary>Paused while the start screen shows, resumed when a game starts.</summary>
    public interface IResumable
    {
        void OnPause();

        void OnResume();
    }
}
