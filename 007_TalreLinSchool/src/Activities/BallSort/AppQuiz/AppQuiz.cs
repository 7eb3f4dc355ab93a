// The namespace the slice quiz imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Activities.BallSort.AppQuiz
{
}
