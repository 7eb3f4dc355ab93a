// The namespace the hub's session screens (as UI) and the sticker puzzle import. They use none of its members, so the
// namespace stays empty.
namespace TalreLin.UI
{
}
