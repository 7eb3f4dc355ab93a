namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// Base of every activity config, one CSV row. The Control* flags and Eraser decide which
    /// control-panel items the activity shows (ActivityController.ComputeConfig).
    /// </summary>
    public class ActivityConfig : IConfig
    {
        public string Name { get; set; }

        public bool ControlTool { get; set; } = true;

        public bool ControlInputMode { get; set; } = true;

        public bool ControlHelp { get; set; } = true;

        public bool Eraser { get; set; } = false;
    }
}
