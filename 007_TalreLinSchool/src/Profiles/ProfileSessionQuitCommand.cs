using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using TalreLin.Commands;
using TalreLin.Zenject.SceneContextHierarchy;
using System;
using System.Threading;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Profiles
{
    /// <summary>
    /// Leaves the profile scenes: a player goes back to the main menu to pick a profile, any other user to the
    /// sign-in scene.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/School/Create ProfileSessionQuitCommand", fileName = "ProfileSessionQuitCommand", order = 1)]
    public class ProfileSessionQuitCommand : CommandScriptableObject
    {
        [Inject]
        readonly SceneContextLoader sceneContextLoader;

        [Inject]
        readonly IUserTypeManager userTypeManager;

        public override async UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null)
        {
            await sceneContextLoader.LoadSceneAsync(userTypeManager.UserType == UserType.Player ? "MainMenu" : "ScLoginAccess");
        }
    }
}
