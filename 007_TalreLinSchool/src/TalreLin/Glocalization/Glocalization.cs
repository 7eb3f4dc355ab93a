// The namespace the number line's keypad container imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.Glocalization
{
}
