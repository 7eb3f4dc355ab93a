// The namespace CardLineQuiz imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.Core.Sandbox
{
}
