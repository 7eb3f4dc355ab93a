using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.ResourceAsset
{
    /// <summary>
    /// Binds each listed bundle under its asset name, so consumers inject it with that name as the
    /// id.
    /// </summary>
    [CreateAssetMenu(menuName = "We Want To Create/Resources/ResourceBundleInstaller", fileName = "ResourceBundleInstaller")]
    public class ResourceBundleInstaller : ScriptableObjectInstaller
    {
        [SerializeField]
        private List<ResourceBundle> resourceBundles;

       public override void InstallBindings()
        {
            foreach (var resourceBundle in resourceBundles)
            {
                Container.BindInstance(resourceBundle).WithId(resourceBundle.name);

                //WARNING: If other resource bundles depend on this, this a performance hit as they cannot use the object view pooling system
                Container.QueueForInject(resourceBundle);
            }
        }
    }
}
