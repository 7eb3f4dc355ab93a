/*
 * MonoBehaviour that keeps three settings types in the Zenject container in step with the selected
 * product. They are the main menu settings, the avatar bundle and the transition settings. On
 * Awake, and on every onCurrentProductSelected event, each type is rebound from
 * productManager.Current. When no product is current, the serialized fallbacks are used instead.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.MainMenu;
using TalreLin.AccountServices.Profiles.Views;
using TalreLin.Transitions;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductSettingsLocalizer : MonoBehaviour
    {
        [Inject] DiContainer container;
        [Inject] ProductManager productManager;
        [SerializeField] MainMenuController.Settings mainMenuSettings;
        [SerializeField] ProfileAvatarBundle avatarBundle;
        [SerializeField] SceneTransitioner.Settings transitionSettings;

        void Awake()
        {
            // Subscribing before the first bind means later selections also rebind. The direct
            // call covers the product already current at Awake.
            productManager.onCurrentProductSelected += BindProductSettings;
            BindProductSettings(productManager.Current);
        }
        
        void BindProductSettings(Product productInfo)
        {
            BindProductSetting<MainMenuController.Settings>(productManager.Current);
            BindProductSetting<ProfileAvatarBundle>(productManager.Current);
            BindProductSetting<SceneTransitioner.Settings>(productManager.Current);
        }
        
        /// <summary>
        /// Unbinding first leaves a single binding for T, so injections after a product switch
        /// resolve to the new instance. Fallbacks apply only when there is no product; a product
        /// lacking T makes GetSetting throw.
        /// </summary>
        void BindProductSetting<T>(Product productInfo)
        {
            var fallback = GetFallBack().OfType<T>().FirstOrDefault();
            var setting = productInfo == null
                ? fallback
                : productInfo.GetSetting<T>();
            if (container.HasBinding<T>()) container.Unbind<T>();
            container.BindInstance(setting);
        }
        
        public IEnumerable<object> GetFallBack()
        {
            yield return mainMenuSettings;
            yield return avatarBundle;
            yield return transitionSettings;
        }
    }
}
