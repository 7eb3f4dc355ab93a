// The namespace the card line's quiz and settings imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Activities.CardLine.Card.View.Painter
{
}
