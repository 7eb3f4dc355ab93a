/*
 * Makes a mode component active from the environment's dev flag: with shouldDisableWithDevMode
 * false it is active only when isDev is true, and with it true only when isDev is false.
 */
using TalreLin.AccountServices.ModeComponents;
using TalreLin.School.App.Installers;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductDevModeComponent : ModeComponent
    {
        [Inject]
        private EnvironmentSettings environmentSettings;

        [SerializeField]
        private bool shouldDisableWithDevMode;
        
        protected override bool ShouldBeActive()
        {
            return environmentSettings.isDev == !shouldDisableWithDevMode;
        }
    }
}
