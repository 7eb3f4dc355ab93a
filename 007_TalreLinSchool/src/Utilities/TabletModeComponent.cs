/*
 * A ModeComponent whose ShouldBeActive override returns false unconditionally.
 */
using TalreLin.AccountServices.ModeComponents;

namespace TalreLin.School.Utilities {
    public class TabletModeComponent : ModeComponent {
        protected override bool ShouldBeActive() {
            return false;
        }
    }
}
