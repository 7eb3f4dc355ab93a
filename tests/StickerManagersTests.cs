/*
 * Builds the sticker and pack managers in a bare container from an in-memory CSV table and one
 * shared MemoryDataStorage. Load rebuilds everything on that same storage, which stands for
 * reopening the app. This shows that the recollected flag is saved and that pack contents come
 * from the listed names, tags and forced stickers.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using TalreLin.School.Stickers;
using TalreLin.School.Stickers.Packs;
using UnityEngine;
using VALROVIA.Persistence;
using Xunit;
using Zenject;

namespace Tests
{
    public class StickerManagersTests
    {
        [Fact]
        public void PacksFromTheTableOpenAtTheirThresholdAndARecollectedPackStaysClosedAfterReload()
        {
            // The session is created before any ScriptableObject is made. Its instance itself is
            // not used.
            new Player.Session();
            var stickers = new[] { "s1", "s2", "s3", "cat" }.Select(name =>
            {
                var sticker = ScriptableObject.CreateInstance<Sticker>();
                sticker.name = name;
                return sticker;
            }).ToList();
            stickers[3].Tags.Add("animal");
            // First has threshold 0 and lists "s1,,s2", whose empty entry yields no sticker.
            // Second has threshold 5, takes the stickers tagged animal and forces s3, giving "cat
            // s3".
            string table = "name,threshold,stickers,tags,forced\n\"First\",0,\"s1,,s2\",,\nSecond,5,,animal,s3\n";
            // TextAsset is built through its non-public byte[] constructor so the CSV text can be
            // fed in without an asset file.
            var tableAsset = (TextAsset)typeof(TextAsset).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(byte[]) }, null)
                .Invoke(new object[] { Encoding.UTF8.GetBytes(table) });
            var storage = new MemoryDataStorage();

            StickerPackManager Load()
            {
                var container = new DiContainer();
                container.BindInstance(new StickerManager.Settings { stickers = stickers, stickerBundles = new(), stickerResources = new(), stickerBundleResources = new() });
                container.BindInstance(new StickerPackManager.Settings { stickerPacks = tableAsset });
                // The same storage instance is bound under the "Profile" id on every load, so
                // state set on one load is seen by the next.
                container.Bind<IFullDataStorage>().WithId("Profile").FromInstance(storage);
                container.BindInterfacesAndSelfTo<StickerManager>().AsSingle();
                container.BindInterfacesAndSelfTo<StickerPackManager>().AsSingle();
                container.Resolve<StickerManager>().Initialize();
                var manager = container.Resolve<StickerPackManager>();
                manager.Initialize();
                return manager;
            }

            // With 3 completed, only First (threshold 0) is open.
            var first = Load().ObtainStickerPacksToRecollect(3).Single();
            Assert.Equal("First: s1 s2", first.name + ": " + string.Join(" ", first.StickersPopulated.Select(s => s.name)));
            first.SetRecollected(true);

            // With 10 completed, both thresholds are met, but First was marked recollected on the
            // earlier load, so only Second is returned.
            var open = Load().ObtainStickerPacksToRecollect(10).Single();
            Assert.Equal("Second: cat s3", open.name + ": " + string.Join(" ", open.StickersPopulated.Select(s => s.name)));
        }
    }
}
