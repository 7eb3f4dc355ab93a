// The namespace the Basket tutorials import. The tutorial kit they use (GUIAnchor, ActionTuto*)
// is global, because Mega_Sandbox uses it without this import, so the namespace stays empty.
namespace VALROVIA.Tuto
{
}
