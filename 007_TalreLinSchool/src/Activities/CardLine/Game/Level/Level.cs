// The namespace the card line's settings installer imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Activities.CardLine.Game.Level
{
}
