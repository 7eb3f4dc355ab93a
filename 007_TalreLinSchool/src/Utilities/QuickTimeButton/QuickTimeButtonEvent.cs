/*
 * Handler signature that receives the quick-time button raising the event.
 */
namespace TalreLin.School.Utilities.QuickTimeButton
{
    public delegate void QuickTimeButtonEvent(IQuickTimeButton button);    
}
