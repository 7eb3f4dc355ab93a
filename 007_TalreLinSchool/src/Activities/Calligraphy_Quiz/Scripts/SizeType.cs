/*
 * Three sizes, from smallest to biggest, as values 0, 1 and 2.
 */
namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    public enum SizeType
    {
        Small,
        Medium,
        Big
    }
}
