namespace TalreLin.AccountServices.Login
{
    /// <summary>
    /// Who uses the app: a player at home, or a student or teacher signed in at school.
    /// </summary>
    public enum UserType
    {
        Player,
        Student,
        Teacher
    }
}
