// The namespace the sticker puzzle imports. It uses none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.UI.Views
{
}
