/*
 * Tests shared libraries: a view transitioner installed through Zenject, View visibility, easing
 * curves, entities holding scriptable components, entity systems whose Enject models follow the
 * entities in a scene, and the JSON profile storage. Scenes are built in SceneTable callbacks that
 * run when player.Start loads them. The helpers at the end reach a scene's container and set
 * fields by reflection, so serialized settings can be given to components created in code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cysharp.Threading.Tasks;
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Installer;
using TalreLin.School.Products;
using TalreLin.School.Stickers.Packs;
using TalreLin.Transitions;
using UnityEngine;
using UnityEngine.SceneManagement;
using valrovia.ViewSystem;
using VALROVIA.Core.Math;
using VALROVIA.Entities;
using TalreLin.AccountServices.Utilities;
using VALROVIA.Persistence;
using Xunit;
using Zenject;
using State = TalreLin.Transitions.ITransitionerManager.TransitionState;

namespace Tests
{
    public class SharedLibrariesTests
    {
        [Fact]
        public void TransitionThroughTheInstalledViewTransitionerRunsTheTaskUnderTheCover()
        {
            var player = new Player.Session();
            View cover = null;
            SceneTable.Register("Transitions", scene =>
            {
                // The cover needs a CanvasGroup for its alpha and raycast blocking; the
                // SceneContext is added only after the installer's field points at the
                // transitioner.
                cover = Set(new GameObject("Cover").AddComponent<CanvasGroup>().gameObject.AddComponent<View>(), "invisibleOnStart", true);
                var transitioner = Set(new GameObject("Transitioner").AddComponent<ViewTransitioner>(), "view", cover);
                Set(new GameObject("SceneContext").AddComponent<TransitionerMonoInstaller>(), "monoTransitioner", transitioner).gameObject.AddComponent<SceneContext>();
            });
            player.Start("Transitions");
            var group = cover.GetComponent<CanvasGroup>();
            // The manager is built with null outside the container and drives the transitioner
            // resolved from the scene.
            var manager = new TransitionerManager(null);
            (float time, float alpha, State state) inTask = default;
            // The task records the time, the cover's alpha and the state when it starts, then
            // takes 200 ms, so the one second waited below lets the whole transition complete.
            UniTask transition = manager.Transition(ContainerOf("Transitions").Resolve<ITransitioner>(), async token =>
            {
                inTask = (Time.time, group.alpha, manager.State);
                await UniTask.Delay(200);
            });
            Assert.Equal((State.INTRO, 1f), (manager.State, group.alpha));
            player.Run("wait 1");
            Assert.True(transition.GetAwaiter().IsCompleted);
            // The task starts only after at least 0.3 s of game time, with the cover opaque and
            // the manager in TASK.
            Assert.True(inTask.time >= 0.3f, "the task starts once the intro has covered the screen");
            Assert.Equal((1f, State.TASK), (inTask.alpha, inTask.state));
            // When the transition is done, the cover is hidden and transparent, no longer blocks
            // raycasts, and the manager is back to NONE.
            Assert.Equal((false, 0f, false, State.NONE), (cover.Visible, group.alpha, group.blocksRaycasts, manager.State));
        }

        [Fact]
        public void ViewHidesOnStartQuietlyKeepsAnEarlierShowAndReportsOnlyRealChanges()
        {
            new Player.Session();
            // grouped hides through its CanvasGroup, early is shown before its Start runs, and
            // plain has no CanvasGroup and is not hidden on start.
            var grouped = Set(new GameObject("Grouped").AddComponent<CanvasGroup>().gameObject.AddComponent<View>(), "invisibleOnStart", true);
            var early = Set(new GameObject("Early").AddComponent<View>(), "invisibleOnStart", true);
            var plain = new GameObject("Plain").AddComponent<View>();
            var group = grouped.GetComponent<CanvasGroup>();
            int changes = 0;
            grouped.OnVisibleChange = view => changes++;
            early.SetVisible(true);
            // One frame runs Start: grouped turns invisible with alpha 0 and raycasts off, its
            // GameObject stays active, and no change is reported.
            EngineLoop.Frame();
            Assert.Equal((false, 0f, false, true, 0), (grouped.Visible, group.alpha, group.blocksRaycasts, grouped.gameObject.activeSelf, changes));
            Assert.True(early.Visible && early.gameObject.activeSelf, "shown before its Start, a view stays shown");
            grouped.SetVisible(true);
            // The second call changes nothing, so the counter ends at 1.
            grouped.SetVisible(true);
            Assert.Equal((true, 1f, true, 1), (grouped.Visible, group.alpha, group.interactable, changes));
            // Without a CanvasGroup, hiding deactivates the GameObject.
            plain.SetVisible(false);
            Assert.False(plain.gameObject.activeSelf);
        }

        [Fact]
        public void EasesLeaveAndLandOnTheirEndsGoTheirWayAndSpellingsOfOneCurveAgree()
        {
            // Evaluates an ease from 0 to 1 over a duration of 1, so t is the share of time
            // elapsed.
            Func<Ease, float, float> at = (ease, t) => Interpolation.GetEasingFromEnum(ease)(t, 0f, 1f, 1f);
            // Every Ease member must give 0 at the start and 1 at the end, within 1e-4.
            foreach (Ease ease in Enum.GetValues(typeof(Ease)))
                Assert.True(Mathf.Abs(at(ease, 0f)) < 1e-4f && Mathf.Abs(at(ease, 1f) - 1f) < 1e-4f, $"{ease} jumps at an end");
            // Ease-in curves stay under 0.2 at a quarter of the time; InQuad gives 0.25² = 0.0625.
            foreach (Ease ease in new[] { Ease.InQuad, Ease.EaseInSquaredIdentity, Ease.InExpo, Ease.InBack, Ease.BackEaseInIdentity, Ease.InOutQuad, Ease.BACK_IN_OUT })
                Assert.True(at(ease, 0.25f) < 0.2f, $"{ease} starts slow");
            // Ease-out curves pass 0.3 at a quarter of the time; OutQuad gives 1 - 0.75² = 0.4375.
            foreach (Ease ease in new[] { Ease.OutQuad, Ease.EaseOut, Ease.FAST_SLOW, Ease.OutCubic, Ease.easeOutSine, Ease.CircularEaseOut, Ease.Back1Out, Ease.OutElastic })
                Assert.True(at(ease, 0.25f) > 0.3f, $"{ease} starts fast");
            // Two names for one curve must give exactly equal values at 0.3, because the values
            // are compared with ==.
            foreach (var (one, other) in new[] { (Ease.Linear, Ease.None), (Ease.OutQuint, Ease.OutQuintic), (Ease.BackOut, Ease.OutBack), (Ease.easeOutBack, Ease.OutBack),
                (Ease.easeInOutQuad, Ease.InOutQuad), (Ease.ElasticOut, Ease.OutElastic), (Ease.BACK_IN_OUT, Ease.InOutBack), (Ease.EaseInSquaredIdentity, Ease.InQuad) })
                Assert.True(at(one, 0.3f) == at(other, 0.3f), $"{one} and {other} differ");
            // Halfway through a duration of 1 the result is 3, the midpoint of 2 and 4.
            Assert.Equal(3f, Easing.QuadInOut(0.5f, 2f, 4f, 1f));
        }

        [Fact]
        public void ScriptableEntityAddsFindsAndRemovesItsComponentsByTypeInOrder()
        {
            new Player.Session();
            // Components are kept in the order added, and lookups by type also match interfaces
            // and base types.
            IEntity entity = ScriptableObject.CreateInstance<VALROVIA.Entities.Entity>();
            var a = entity.AddComponent<ComponentA>();
            var b = (ComponentB)entity.AddComponent(typeof(ComponentB));
            var second = entity.AddComponent<ComponentA>();
            Assert.Same(a, entity.GetComponent(typeof(IEntityComponent)));
            Assert.Same(b, entity.GetComponent<ComponentB>());
            Assert.Equal(new[] { a, second }, entity.GetComponents<ComponentA>());
            // The generic remove takes only the first ComponentA, leaving second after b.
            entity.RemoveComponent<ComponentA>();
            Assert.Equal(new IEntityComponent[] { b, second }, entity.GetComponents());
            // Removing by the base type ScriptableEntityComponent takes all the components that
            // remain.
            entity.RemoveComponents(typeof(ScriptableEntityComponent));
            Assert.Empty(entity.GetComponents());
            // A type that is not an entity component is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => entity.AddComponent(typeof(ScriptableObject)));
        }

        /// <summary>
        /// Both systems declare an [Enject] model of ChasingPlatform, but LateSystem is injected
        /// only after the scene has started; Tag is an unrelated property that the model should
        /// ignore.
        /// </summary>
        private class ChaseSystem : EntitySystem { [Enject] public EntityModel<ChasingPlatform> platforms; }
        private class LateSystem : EntitySystem { [Enject] public EntityModel<ChasingPlatform> platforms; }
        private class Tag : EntityProperty { }

        /// <summary>A CountingJump-like scene: the EntitySystemInstaller, a system and one platform entity.</summary>
        private static (ChaseSystem, ChasingPlatform) StartEntityScene(Player.Session player)
        {
            (ChaseSystem, ChasingPlatform) made = default;
            // The callback runs while player.Start loads the scene and fills made; one more frame
            // passes before the tuple is returned.
            SceneTable.Register("Entities", scene =>
            {
                new GameObject("SceneContext").AddComponent<EntitySystemInstaller>().gameObject.AddComponent<SceneContext>();
                made = (new GameObject("Chase").AddComponent<ChaseSystem>(), new GameObject("Platform").AddComponent<TalreLin.Entities.Entity>().gameObject.AddComponent<ChasingPlatform>());
            });
            player.Start("Entities");
            player.Run("frames 1");
            return made;
        }

        [Fact]
        public void EntitySystemInstallerFillsEnjectModelsThatFollowEntitiesEnabledDisabledAndDestroyed()
        {
            var player = new Player.Session();
            var (system, first) = StartEntityScene(player);
            Assert.Equal(new[] { first }, system.platforms);
            // InstantiatePrefab clones the platform through the scene container; the clone gets
            // its own Id and joins the model at the end.
            var spawned = ContainerOf("Entities").InstantiatePrefab(first.gameObject).GetComponent<ChasingPlatform>();
            Assert.Equal(new[] { first, spawned }, system.platforms);
            Assert.NotEqual(first.GetComponent<TalreLin.Entities.Entity>().Id, spawned.GetComponent<TalreLin.Entities.Entity>().Id);
            // Deactivating an entity takes it out of the model, and reactivating adds it again at
            // the end, so first now follows spawned.
            first.gameObject.SetActive(false);
            Assert.Equal(new[] { spawned }, system.platforms);
            first.gameObject.SetActive(true);
            Assert.Equal(new[] { spawned, first }, system.platforms);
            UnityEngine.Object.Destroy(spawned.gameObject);
            // Destroy takes effect at the end of the frame, so one frame runs before the check.
            player.Run("frames 1");
            Assert.Equal(new[] { first }, system.platforms);
        }

        [Fact]
        public void ModelsFollowTheirPropertyAloneTakeInEntitiesLiveBeforeThemAndLetSystemsChangeThemWhileWalking()
        {
            var player = new Player.Session();
            var (system, first) = StartEntityScene(player);
            var events = new List<string>();
            system.platforms.OnEntityAdded += platform => events.Add("added");
            system.platforms.OnEntityRemoved += platform => events.Add("removed");
            // Disabling only the ChasingPlatform component, with its GameObject still active,
            // takes the entity out of the model.
            first.enabled = false;
            Assert.Equal(0, system.platforms.Count);
            first.enabled = true;
            first.gameObject.AddComponent<Tag>();
            // Only the removal and the re-adding are reported; adding Tag raises no event on this
            // model.
            Assert.Equal(new[] { "removed", "added" }, events);

            var late = new GameObject("Late").AddComponent<LateSystem>();
            // A system injected after the scene started is found by GetSystem, and its model
            // already holds the live entity.
            ContainerOf("Entities").Inject(late);
            Assert.Same(late, system.GetSystem<LateSystem>());
            Assert.Equal(new[] { first }, late.platforms);
            // Deactivating each entity inside ForEach changes the model while it is walked;
            // afterwards both models are empty and late.platforms.entity is null.
            system.platforms.ForEach(platform => platform.gameObject.SetActive(false));
            Assert.Equal((0, null), (system.platforms.Count, late.platforms.entity));
        }

        [Serializable]
        private class ProfileSave
        {
            /// <summary>
            /// SerializeReference keeps the concrete type of each IProductInfo in the list, so a
            /// ProductInfo comes back as one; avatar is an engine object, and a check below makes
            /// sure it does not appear in the file.
            /// </summary>
            [SerializeReference] private List<IProductInfo> products = new List<IProductInfo>();
            public GameObject avatar;
            public List<IProductInfo> Products => products;
        }

        [Fact]
        public void ProfileStorageReadsBackStickerPacksAndProductsWholeFromItsFile()
        {
            new Player.Session();
            string path = NewProfileFile();
            var packs = new StickerPackManagerState();
            packs.Packs.AddRange(new[] { new StickerPackState { name = "Ocean", glimpsed = true, recollected = true }, new StickerPackState { name = "Space", glimpsed = true } });
            var save = new ProfileSave { avatar = new GameObject("Avatar") };
            // The year, name and id of ProductInfo are set through reflection; Set returns its
            // target, so the calls nest.
            save.Products.Add(Set(Set(Set(new ProductInfo(), "year", 3), "name", "Maths3"), "id", 7));
            // Each ProfileStorage(path) call makes a new instance over the same file, so every Set
            // below lands in the file and each read after it starts fresh.
            ProfileStorage(path).Set("StickerPacks", packs);
            ProfileStorage(path).Set("Save", save);
            ProfileStorage(path).Set<IProductInfo>("Product", save.Products[0]);

            var again = ProfileStorage(path);
            var packsBack = again.GetSafe<StickerPackManagerState>("StickerPacks");
            // The pack state comes back equal to the one saved, and its Progression reads 1.
            Assert.Equal((packs, 1), (packsBack, packsBack.Progression));
            var product = Assert.IsType<ProductInfo>(Assert.Single(again.Get<ProfileSave>("Save").Products));
            Assert.Equal(("Maths3", 3, 7), (product.Name, product.Year, product.Id));
            // A value stored as IProductInfo is read back as the concrete ProductInfo.
            Assert.Equal("Maths3", Assert.IsType<ProductInfo>(again.Get<IProductInfo>("Product")).Name);
            Assert.DoesNotContain("avatar", File.ReadAllText(path));  // engine objects are not data
        }

        [Fact]
        public void NumbersEnumsStringsAndDeletionsComeBackAsSavedAfterAReload()
        {
            string path = NewProfileFile();
            var storage = ProfileStorage(path);
            storage.Set("Stars", 3);
            storage.Set("Volume", 0.5f);
            storage.Set("Ease", Ease.OutBack);
            storage.SetString("Language", "fr-CA");
            storage.Set("Gone", true);
            // The deleted key is gone after the reload, leaving four keys.
            storage.DeleteKey("Gone");
            var again = ProfileStorage(path);
            Assert.Equal((3, 0.5f, Ease.OutBack, "fr-CA"), (again.Get<int>("Stars"), again.Get<float>("Volume"), again.Get<Ease>("Ease"), again.GetString("Language")));
            // A missing key gives the fallback supplied, or default(int), which is 0, when none is
            // given.
            Assert.Equal(("fallback", 0), (again.GetString("Missing", "fallback"), again.Get<int>("Missing")));
            // Keys are sorted ordinally because the test does not rely on the order GetAllKeys
            // returns.
            Assert.Equal(new[] { "Ease", "Language", "Stars", "Volume" }, again.GetAllKeys().OrderBy(k => k, StringComparer.Ordinal));
            again.DeleteAll();
            // DeleteAll reaches the file: a fresh instance finds no keys.
            Assert.Empty(ProfileStorage(path).GetAllKeys());
        }

        [Fact]
        public void BadDataGivesDefaultsAndLeavesTheRestReadable()
        {
            string path = NewProfileFile();
            var storage = ProfileStorage(path);
            storage.Set("Stars", 3);
            storage.Set("StickerPacks", new StickerPackManagerState());
            var errors = new List<string>();
            // Reading "Stars", an int, as pack state gives null instead of throwing.
            Assert.Null(storage.GetSafe<StickerPackManagerState>("Stars"));
            Assert.False(storage.TryGetSafe("Stars", out StickerPackManagerState _, (key, error) => errors.Add(key)));
            Assert.False(storage.TryGetSafe("Missing", out StickerPackManagerState _, (key, error) => errors.Add(key)));
            // Only a key that exists but cannot be read is reported; "Missing" returns false
            // without calling the handler.
            Assert.Equal(new[] { "Stars" }, errors);

            // Renaming the stored type to one that does not exist makes that entry read as null,
            // while "Stars" still reads 3.
            File.WriteAllText(path, File.ReadAllText(path).Replace(typeof(StickerPackManagerState).FullName, "Gone.OldState"));
            Assert.Equal((3, null), (ProfileStorage(path).Get<int>("Stars"), ProfileStorage(path).Get<object>("StickerPacks")));
            // A file that is not JSON loads as empty, and the next Set writes a readable file over
            // it.
            File.WriteAllText(path, "{ not json");
            var broken = ProfileStorage(path);
            Assert.Empty(broken.GetAllKeys());
            broken.Set("Stars", 4);
            Assert.Equal(4, ProfileStorage(path).Get<int>("Stars"));
        }

        /// <summary>
        /// Each call gives a new path under the temp folder, so the tests do not share files.
        /// </summary>
        private static string NewProfileFile() => Path.Combine(Path.GetTempPath(), "SharedLibrariesTests", Guid.NewGuid().ToString("N"), "profile.json");

        /// <summary>The storage ProfileDataStorageInstaller builds for a profile.</summary>
        private static FileBaseStorageWithId ProfileStorage(string path) => new FileBaseStorageWithId(new ObjectFileStorer(new JsonSerializor(), path, false), "profile-1");

        /// <summary>
        /// Looks up a loaded scene's container by the scene's name, through the project's
        /// SceneContextRegistry.
        /// </summary>
        private static DiContainer ContainerOf(string scene) =>
            ProjectContext.Instance.Container.Resolve<SceneContextRegistry>().GetContainerForScene(SceneManager.GetSceneByName(scene));

        /// <summary>
        /// Finds public or non-public instance fields declared on the target's runtime type; this
        /// lookup does not return private fields of base classes.
        /// </summary>
        private static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// Sets the field and returns the target, so settings can be chained on a newly made
        /// object.
        /// </summary>
        private static T Set<T>(T target, string name, object value) { Field(target, name).SetValue(target, value); return target; }
    }
}
