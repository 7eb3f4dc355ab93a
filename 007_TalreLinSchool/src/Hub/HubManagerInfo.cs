namespace TalreLin.School.Hub
{
    /// <summary>
    /// What the profile's play knows of its hub: whether the hub scene has been started (activities opened straight,
    /// without the hub, may use their work-in-progress config).
    /// </summary>
    public class HubManagerInfo
    {
        public bool m_SceneHubHasBeenStarted;
    }
}
