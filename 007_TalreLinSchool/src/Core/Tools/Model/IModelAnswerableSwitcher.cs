/*
 * Single method that switches to an IModelAnswerable and returns it.
 */
using VALROVIA.Navigation;

namespace TalreLin.School.Core.Tools.Model
{
    public interface IModelAnswerableSwitcher
    {
        IModelAnswerable SwitchToAnswerable();
    }
}
