// The namespace IModelAnswerableSwitcher imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.Navigation
{
}
