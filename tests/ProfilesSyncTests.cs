/*
 * Checks that profile state moves between devices through a local cloud storage server, with the
 * side whose "last-modified" is later winning. It also checks that ProfileManager keeps its
 * profiles and its current selection in an app storage. Each synchronizer holds its local state as
 * one commit in memory, so the tests can read back what synchronization wrote there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CloudStorage;
using Cysharp.Threading.Tasks;
using Ralvania.CloudStorage;
using Ralvania.CloudStorage.Utilities;
using Ralvania.Profiles;
using Ralvania.Profiles.Storage;
using Ralvania.Synchronization;
using TreatmentsService;
using VALROVIA.Persistence;
using Xunit;

namespace Tests
{
    public class ProfilesSyncTests
    {
        /// <summary>A synchronizer whose local side is one commit held in memory.</summary>
        private class MemorySynchronizer : CloudStorageSynchronizer<IProfile>
        {
            public ICommit local;

            public MemorySynchronizer(IProfile profile, ICloudStorageServiceWithRefreshableToken cloud, ICommit local)
                : base(profile, cloud, new ISynchronizationTrigger[0], new Settings())
            {
                this.local = local;
            }

            /// <summary>
            /// The server stores this path under its folder, which the File.Exists check after the
            /// first synchronization relies on.
            /// </summary>
            public override string RemoteResourcePath => "Year3/" + Entity.Id + "/state";
            public override UniTask SetLocal(ICommit commit, CancellationToken cancellationToken) { local = commit; return UniTask.CompletedTask; }
            public override ICommit GetLocal() => local;
            public override bool LocalExists() => local != null;
            public override void OnOutdatedClientSynchronizationException() { }
        }

        /// <summary>
        /// In these tests, the "last-modified" metadata entry decides which side is newer.
        /// </summary>
        private static ICommit Commit(string text, string lastModified) =>
            new Commit(EncodingUtility.GetBytes(text), new Dictionary<string, string> { { "last-modified", lastModified } });

        [Fact]
        public void TheNewerSideWinsThroughTheCloudStorage()
        {
            // A fresh folder and a free port keep each run apart; the using declaration disposes
            // the server, and the folder is deleted at the end.
            var folder = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid());
            using var server = new CloudStorageServer(folder, TreatmentsServer.FreePort());
            var cloud = new CloudStorageService(server.RootUrl);
            var profile = new Profile { Nickname = "Ada" };

            // Only this device has the state: it goes up.
            var device = new MemorySynchronizer(profile, cloud, Commit("level 2", "05/01/2024 10:00:00"));
            // The cloud has nothing yet, so the local commit goes up and the result is
            // Synchronized.
            Assert.Equal(SynchronizationState.Synchronized, device.Synchronize().GetAwaiter().GetResult());
            Assert.True(File.Exists(Path.Combine(folder, "Year3", profile.Id, "state")));

            // A device with an older state takes the cloud's; a newer one sends its own up.
            var older = new MemorySynchronizer(profile, cloud, Commit("level 1", "04/30/2024 10:00:00"));
            older.Synchronize().GetAwaiter().GetResult();
            Assert.Equal("level 2", EncodingUtility.GetString(older.local.Data));

            var newer = new MemorySynchronizer(profile, cloud, Commit("level 3", "05/02/2024 10:00:00"));
            // Once newer has uploaded level 3, older still holds level 2 with the cloud's earlier
            // timestamp, so its second synchronization pulls level 3 together with that commit's
            // metadata.
            newer.Synchronize().GetAwaiter().GetResult();
            older.Synchronize().GetAwaiter().GetResult();
            Assert.Equal("level 3", EncodingUtility.GetString(older.local.Data));
            Assert.Equal("05/02/2024 10:00:00", older.local.Metadata["last-modified"]);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheProfilesAndTheCurrentOneAreKeptInTheAppStorage()
        {
            // Both managers share one MemoryDataStorage, so the second manager sees what the first
            // one stored: the profiles in the order added, with the selected profile as Current.
            var storage = new MemoryDataStorage();
            var manager = new ProfileManager(new ProfileManagerStorer(storage));
            var ada = new Profile { Nickname = "Ada" };
            manager.Add(ada);
            manager.Add(new Profile { Nickname = "Bo" });
            manager.Select(ada);

            var reopened = new ProfileManager(new ProfileManagerStorer(storage));
            Assert.Equal(new[] { "Ada", "Bo" }, reopened.Cast<Profile>().Select(p => p.Nickname));
            Assert.Equal(ada, reopened.Current);
        }
    }
}
