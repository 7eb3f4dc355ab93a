/*
 * Binds the string serializer interface to one shared instance of T, which the profile file
 * storage injects.
 */
namespace TalreLin.School.App.Installers
{
    using VALROVIA.Persistence;

    using global::Zenject;

    public class SerializerInstaller<T> : Installer<SerializerInstaller<T>>
        where T : ISerializor<string>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<ISerializor<string>>()
                .To<T>()
                .AsSingle();
        }
    }
}
