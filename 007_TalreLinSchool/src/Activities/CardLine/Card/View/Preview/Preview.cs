// The namespace the card line's settings imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Activities.CardLine.Card.View.Preview
{
}
