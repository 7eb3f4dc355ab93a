/*
 * A command asset that loads the ProfileContext scene and then loads ScHubProgression through the
 * loader it returns. Unlike the start command, it does not check whether either scene is already
 * loaded.
 */
using Cysharp.Threading.Tasks;
using TalreLin.Commands;
using TalreLin.Zenject.SceneContextHierarchy;
using System;
using System.Threading;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Profiles
{
    [CreateAssetMenu(menuName = "TalreLin/School/Create ProfileSessionReloadCommand", fileName = "ProfileSessionReloadCommand", order = 1)]
    public class ProfileSessionReloadCommand : CommandScriptableObject
    {
        /// <summary>
        /// Filled by Zenject injection, which must happen before Execute.
        /// </summary>
        [Inject]
        readonly SceneContextLoader sceneContextLoader; 

        public override async UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null)
        {
            var profileContext = await sceneContextLoader.LoadSceneAsync("ProfileContext");
            await profileContext.LoadSceneAsync("ScHubProgression");
        }
    }
}
