using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Installers
{
    /// <summary>
    /// Binds the place-value mode and the cube and pool settings of a scene's cube tool.
    /// </summary>
    public class PlaceValueCubeInstaller : global::Zenject.MonoInstaller
    {
        [SerializeField] private PlaceValueMode placeValueMode;

        [SerializeField] private PlaceValueEntityManager.Settings cubeSettings;

        [SerializeField] private PlaceValueEntityPoolManager.Settings poolSettings;

        public override void InstallBindings()
        {
            // The pool settings are not a serialization callback receiver, so both lookups are built here.
            cubeSettings.OnAfterDeserialize();
            poolSettings.OnAfterDeserialize();

            Container.BindInstance(placeValueMode);
            Container.BindInstance(cubeSettings);
            Container.BindInstance(poolSettings);
        }
    }
}
