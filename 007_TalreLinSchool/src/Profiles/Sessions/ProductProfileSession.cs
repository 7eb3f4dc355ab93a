/*
 * A profile session tied to one product whose Start, Reload and Quit each run a configured command
 * inside a transition from the transitioner manager, managing the PlaySession property around it.
 * Start and Reload replace the play session with a new one before running their command. Quit
 * pauses and detaches the current session first, then runs its command. Each of these logs any
 * exception and rethrows it, and TearDown runs an optional configured command before the base
 * teardown.
 */
using TalreLin.AccountServices.Commands.Disposer;
using TalreLin.AccountServices.Profiles.ProfileSessionCommandManager.Session;
using TalreLin.School.Products;
using TalreLin.Transitions;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using System;
using UnityEngine;

namespace TalreLin.School.Profiles.Sessions {
    public class ProductProfileSession : ProfileSession, IProductProfileSession {
        public IProductInfo ProductInfo => productInfo;

        private IProductInfo productInfo;
        private ITransitionerManager transitionerManager;
        private readonly Settings settings;

        public ProductProfileSession(IProfile profile, IProductInfo productInfo, Settings settings, ITransitionerManager transitionerManager) : base(profile) {
            this.productInfo = productInfo;
            this.transitionerManager = transitionerManager;
            this.settings = settings;
        }

        public override async Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Start() {
            try {
                // The new play session is set inside the transition callback, so it exists before
                // the start command runs; intro and outro both follow settings.transitionEnabled.
                await transitionerManager.Transition( async (token) =>{
                    PlaySession = new ProfilePlaySession(Profile);
                    await settings.start.Execute();
                }, intro: settings.transitionEnabled, outro: settings.transitionEnabled);

                

            } catch (Exception e) {
                Debug.LogException(e);
                throw;
            }

            // Returns whatever PlaySession holds once the transition has finished.
            return PlaySession;
        }

        public override async Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Reload() {
            // Reload needs an existing play session and throws before any transition begins if
            // there is none.
            if (PlaySession is null) {
                throw new InvalidOperationException($"no play session for profile {Profile}");
            }

            try {
                await transitionerManager.Transition(async (token) => {
                    PlaySession = new ProfilePlaySession(Profile);
                    await settings.reload.Execute();
                }, intro: settings.transitionEnabled, outro: settings.transitionEnabled);
                return PlaySession;
            } catch (Exception e) {
                Debug.LogException(e);
                throw;
            }
        }

        public override async Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Quit() {
            // Quit also requires a play session and fails before pausing anything.
            if (PlaySession is null) {
                throw new InvalidOperationException($"no play session for profile {Profile}");
            }

            try {
                PlaySession.Pause();

                var result = PlaySession;
                // The play session is cleared before the transition, so IsPlaying reports false
                // while the quit command runs, and the paused session is still returned to the
                // caller.
                PlaySession = null;

                await transitionerManager.Transition(async (token) => {
                    await settings.quit.Execute();
                }, intro: settings.transitionEnabled, outro: settings.transitionEnabled);

                return result;

            } catch (Exception e) {
                Debug.LogException(e);
                throw;
            }
        }

        public override async Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> TearDown() {
            // The tear-down command is optional, and a null one is skipped.
            if (settings.tearDown is null == false)
                await settings.tearDown.Execute();

            return await base.TearDown();
        }
    }
}
