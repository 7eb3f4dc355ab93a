using Zenject;

namespace TalreLin.AccountServices.UserDialog
{
    /// <summary>
    /// Makes a scene's dialog manager the container's IUserDialogManager, and takes it away again.
    /// </summary>
    public static class UserDialogSystemInstaller
    {
        public static void Install(DiContainer container, UserDialogManager manager)
        {
            container.Bind<IUserDialogManager>().FromInstance(manager);
            manager.Initialize();
        }

        /// <summary>
        /// Pending requests are dropped with the binding.
        /// </summary>
        public static void Uninstall(DiContainer container)
        {
            container.Resolve<IUserDialogManager>().Dispose();
            container.Unbind<IUserDialogManager>();
        }
    }
}
