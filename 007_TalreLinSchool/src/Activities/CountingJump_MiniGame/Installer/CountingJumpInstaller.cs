/*
 * Registers Zenject factories so other code can create number pads, players and platforms through
 * each type's nested Factory instead of instantiating prefabs by hand. Each binding clones the
 * prefab assigned in the inspector and names the new GameObject after it.
 */
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.View;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Installer
{
    public class CountingJumpInstaller : MonoInstaller
    {
        public NumericPad numericPadPrefab;

        public NumericPad numericPadNegativePrefab;

        public Transform numericPadContainer;

        public Player playerPrefab;

        public Transform playerContainer;

        public Platform platformPrefab;

        public Transform platformContainer;

        public override void InstallBindings()
        {
            Container.BindFactory<NumericPad, NumericPad.Factory>()
                .FromComponentInNewPrefab(numericPadPrefab)
                .WithGameObjectName("NumericPad");

            // NumericPad is bound twice under different factory types: FactoryNegative clones the
            // negative prefab, while Factory clones the regular one.
            Container.BindFactory<NumericPad, NumericPad.FactoryNegative>()
                .FromComponentInNewPrefab(numericPadNegativePrefab)
                .WithGameObjectName("NumericPadNegative");

            Container.BindFactory<Player, Player.Factory>()
                .FromComponentInNewPrefab(playerPrefab)
                .WithGameObjectName("Player");

            Container.BindFactory<Platform, Platform.Factory>()
                .FromComponentInNewPrefab(platformPrefab)
                .WithGameObjectName("Platform");
        }
    }
}
