using System;

namespace valrovia.ViewSystem
{
    /// <summary>
    /// Something shown or hidden; listeners of OnVisibleChange hear each change.
    /// </summary>
    public interface IView
    {
        bool Visible { get; }

        Action<IView> OnVisibleChange { get; set; }

        void SetVisible(bool visible);
    }
}
