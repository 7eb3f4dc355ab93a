/*
 * Builds profile sessions through an injected factory and defines a session type that drives scene
 * loading. Start makes sure the ProfileContext scene and a scene whose context has "Profile" as a
 * parent contract are both loaded. It loads whichever is missing inside a transition and remembers
 * ProfileContext's scene loader. Reload depends on that remembered loader, so Start must complete
 * first. Quit ends the play session and loads a menu scene chosen by user type.
 */
using TalreLin.AccountServices.ExplorationMode;
using TalreLin.AccountServices.Login;
using TalreLin.AccountServices.Login.Controllers;
using TalreLin.Transitions;
using TalreLin.Zenject.SceneContextHierarchy;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using System.Linq;
using Zenject;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalreLin.School.Profiles
{
    public class ProfileSessionManager : Ralvania.Profiles.Session.ProfileSessionManager, IInitializable
    {
        private IFactory<IProfile, IProfileSession> factory;

        public ProfileSessionManager(IProfileManager profileManager, IFactory<IProfile, IProfileSession> factory) : base(profileManager)
        {
            this.factory = factory;
        }

        /// <summary>
        /// The concrete session type is whatever the injected factory produces.
        /// </summary>
        protected override IProfileSession CreateProfileContext(IProfile profile)
        {
            return factory.Create(profile);
        }

        public void Initialize()
        { }

        public class Session : ProfileSession
        {
            readonly SceneContextLoader sceneContextLoader;
            readonly IUserTypeManager userTypeManager;
            readonly ITransitionerManager transitionerManager;
            /// <summary>
            /// Assigned by Start on every path that does not throw, and dereferenced by Reload.
            /// </summary>
            ISceneContextLoader profileContext;

            public Session(SceneContextLoader sceneContextLoader, IProfile profile, IUserTypeManager userTypeManager, ITransitionerManager transitionerManager) : base(profile)
            {
                this.sceneContextLoader = sceneContextLoader;
                this.userTypeManager = userTypeManager;
                this.transitionerManager = transitionerManager;
            }

            public override async UniTask<IProfilePlaySession> Start()
            {
                // Created before any scene work so the caller receives a play session even if
                // loading fails and the exception is swallowed below.
                PlaySession = new ProfilePlaySession(Profile);

                try
                {
                    // Yields to the player loop once before scene state is read.
                    await UniTask.Yield();

                    bool profileContextLoaded = SceneManager.GetSceneByName("ProfileContext").isLoaded;
                    var profileChildLoaded = false;
                    // Stops at the first scene whose context lists "Profile" among its parent
                    // contracts. For scenes [A with no context, B whose parent is Project, C whose
                    // parent is Profile], the flag is false after B, becomes true at C, and the
                    // loop breaks.
                    for (var i = 0; i < SceneManager.sceneCount; i++)
                    {
                        var scene = SceneManager.GetSceneAt(i);
                        var sceneContext = sceneContextLoader.Registry.TryGetSceneContextForScene(scene);
                        if (sceneContext != null)
                        {
                            profileChildLoaded = sceneContext.ParentContractNames.Contains("Profile");
                        }

                        if (profileChildLoaded)
                            break;
                    }

                    // When both scenes are already present, the existing loader is taken from
                    // ProfileContext's container and no transition runs.
                    if (profileContextLoaded && profileChildLoaded)
                    {
                        profileContext = sceneContextLoader.Registry.GetContainerForScene(SceneManager.GetSceneByName("ProfileContext")).Resolve<ISceneContextLoader>();
                        return PlaySession;
                    }

                    await transitionerManager.Transition(async (CancellationToken token) =>
                    {
                        // If ProfileContext is loaded but has no child, its loader is resolved
                        // from the container; otherwise loading the scene yields the loader.
                        profileContext = profileContextLoaded ?
                            sceneContextLoader.Registry.GetContainerForScene(SceneManager.GetSceneByName("ProfileContext")).Resolve<ISceneContextLoader>() :
                            await sceneContextLoader.LoadSceneAsync("ProfileContext");

                        if (!profileChildLoaded)
                            await profileContext.LoadSceneAsync("ScHubProgression");

                    }, default, true, true);
                }
                catch (System.Exception e)
                {
                    // Failures are logged and swallowed; profileContext may then remain unset.
                    Debug.LogException(e);
                }

                return PlaySession;
            }

            public override async UniTask<IProfilePlaySession> Reload()
            {
                await transitionerManager.Transition(async (CancellationToken token) =>
                {
                    // Unloading first ensures the hub scene is loaded fresh; if it is absent, it
                    // is simply loaded.
                    if (profileContext.IsLoaded("ScHubProgression"))
                    {
                        await profileContext.UnloadSceneAsync("ScHubProgression");
                    }

                    await profileContext.LoadSceneAsync("ScHubProgression");
                }, default, true, true);

                return PlaySession;
            }

            public override async UniTask<IProfilePlaySession> Quit()
            {
                // The play session is cleared before pausing and transitioning, and the captured
                // instance is returned so the caller still gets the session that ended.
                var playSession = PlaySession;
                PlaySession = null;

                playSession.Pause();

                await transitionerManager.Transition(async (CancellationToken token) => 
                {
                    // Player users go to MainMenu; every other user type goes to ScLoginAccess.
                    await sceneContextLoader.LoadSceneAsync(
                        userTypeManager.UserType == UserType.Player ? "MainMenu" : "ScLoginAccess"
                    );
                }, default, true, true);

                return playSession;
            }
        }
    }
}
