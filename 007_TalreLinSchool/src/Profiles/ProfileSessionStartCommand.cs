/*
 * A command asset that refreshes exploration claims under a two-second cap and then ensures the
 * profile scenes are loaded. It returns early when ProfileContext and a scene parented to the
 * "Profile" contract are both present. Otherwise it reuses or loads ProfileContext and loads
 * ScHubProgression into it, without wrapping the work in a transition.
 */
using TalreLin.AccountServices.ExplorationMode;
using TalreLin.Commands;
using TalreLin.Zenject.SceneContextHierarchy;
using Cysharp.Threading.Tasks;
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.School.Profiles
{
    [CreateAssetMenu(menuName = "TalreLin/School/Create ProfileSessionStartCommand", fileName = "ProfileSessionStartCommand", order = 1)]
    public class ProfileSessionStartCommand : CommandScriptableObject
    {
        [Inject]
        readonly SceneContextLoader sceneContextLoader;

        [Inject]
        readonly IExplorationClaimController explorationClaimController;

        public override async UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null)
        {
            // The linked source cancels when the caller's token cancels or 2000 ms pass, whichever
            // comes first.
            CancellationTokenSource cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            cancellationTokenSource.CancelAfterSlim(2000);

            await explorationClaimController.Refresh(cancellationTokenSource.Token);

            // Yields to the player loop once before scene state is read.
            await UniTask.Yield();

            var profileContextLoaded = SceneManager.GetSceneByName("ProfileContext").isLoaded;
            var profileChildLoaded = false;
            // The flag becomes true at the first scene whose context has "Profile" as a parent
            // contract, and the loop stops there.
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                var sceneContext = sceneContextLoader.Registry.TryGetSceneContextForScene(scene);
                if(sceneContext != null)
                {
                    profileChildLoaded = sceneContext.ParentContractNames.Contains("Profile");
                }

                if (profileChildLoaded)
                    break;
            }

            if (profileContextLoaded && profileChildLoaded)
            {
                return;
            }

            // If ProfileContext is loaded, its existing loader is resolved from the scene's
            // container; otherwise loading the scene yields the loader.
            ISceneContextLoader profileContext = profileContextLoaded ?
                        sceneContextLoader.Registry.GetContainerForScene(SceneManager.GetSceneByName("ProfileContext")).Resolve<ISceneContextLoader>() :
                        await sceneContextLoader.LoadSceneAsync("ProfileContext");

            // The hub scene is loaded only when no Profile-parented scene was found.
            if (!profileChildLoaded)
                await profileContext.LoadSceneAsync("ScHubProgression");
        }
    }
}
