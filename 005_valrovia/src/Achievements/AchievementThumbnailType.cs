namespace VALROVIA.Achievements
{
    /// <summary>
    /// How a task shows in the menu: the views switch on Text, Image and Audio; the loaders also
    /// use Speaker (a spoken task) and StarAndExclamation (a written task), and Number marks a
    /// task written in numbers; ExclusiveString, a task only its own text describes (a quiz question's).
    /// </summary>
    public enum AchievementThumbnailType
    {
        Text,
        Image,
        Audio,
        Number,
        Speaker,
        StarAndExclamation,
        ExclusiveString
    }
}
