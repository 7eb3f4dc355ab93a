/*
 * Extension methods on IProductProfileSessionManager that find or create a session for a profile
 * and product, then forward Start, Quit, Reload and TearDown to it. Lookups scan ProductSessions,
 * matching the profile by Equals and the product by Name. On a miss, the manager is cast to a
 * session factory and asked to create one. Start first tears down every session in turn and then
 * starts the target session.
 */
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using Ralvania.Synchronization;
using System.Linq;
using Zenject;

namespace TalreLin.School.Profiles.Sessions {
    public static class IProductProfileSessionManagerExtensions {
        public static async Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Start(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
             // This call is awaited, so every session's teardown has finished before the
             // new start begins.
             await manager.TearDown();
            // If the target session already existed, the loop above has torn it down too before it
            // starts again here.
            return await manager.GetOrCreate(profile, product).Start();
        }

        public static Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Quit(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
            return manager.GetOrCreate(profile, product).Quit();
        }

        public static async Cysharp.Threading.Tasks.UniTask TearDown(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
            await manager.GetOrCreate(profile, product).TearDown();
        }

        public static async Cysharp.Threading.Tasks.UniTask TearDown(this IProductProfileSessionManager manager) {
            // Sessions are torn down one after another rather than concurrently, because each
            // await finishes before the next one begins.
            foreach (var session in manager.Sessions) {
                await session.TearDown();
            }
        }

        public static Cysharp.Threading.Tasks.UniTask<IProfilePlaySession> Reload(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
            return manager.GetOrCreate(profile, product).Reload();
        }

        public static IProfileSession GetOrCreate(this IProductProfileSessionManager manager, IProfile profile) {
            // The profile-only overloads use manager.CurrentProduct as the product.
            if(!manager.TryGet(profile, manager.CurrentProduct, out var session))
                return ((IFactory<IProfile, IProductInfo, IProductProfileSession>) manager).Create(profile, manager.CurrentProduct);
            
            return session;
        }

        public static bool TryGet(this IProductProfileSessionManager manager, IProfile profile, out IProductProfileSession profileSession) {
            return manager.TryGet(profile, manager.CurrentProduct, out profileSession);
        }

        public static bool TryGet(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product, out IProductProfileSession profileSession) {
            // Products match by Name rather than by reference, so two IProductInfo instances with
            // the same Name find the same session; the first match is returned.
            profileSession = manager.ProductSessions.FirstOrDefault((session) => session.Profile.Equals(profile) && session.ProductInfo.Name == product.Name);
            return profileSession != null;
        }

        public static IProductProfileSession GetOrCreate(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
            // The cast requires the manager to also implement the three-argument factory
            // interface; if it doesn't, a miss throws InvalidCastException.
            if(!manager.TryGet(profile, product, out var session))
                return ((IFactory<IProfile, IProductInfo, IProductProfileSession>)manager).Create(profile, product);
            
            return session;
        }

        public static bool IsPlaying(this IProductProfileSessionManager manager, IProfile profile, IProductInfo product) {
            // Returns false when no session exists, because TryGet never creates one.
            return manager.TryGet(profile, product, out var session) && session.IsPlaying();
        }
    }
}
