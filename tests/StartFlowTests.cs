using System;
using System.IO;
using TalreLin.School.App.Installers;
using UnityEngine;
using VALROVIA.Persistence;
using Xunit;

namespace Tests
{
    public class StartFlowTests
    {
        private static string TempFolder() => Path.Combine(Path.GetTempPath(), "startflow-" + Guid.NewGuid());

        private static FileBaseDataStorage AppStorage(string folder) =>
            new FileBaseDataStorage(new ObjectFileStorer(new JsonSerializor(), Path.Combine(folder, "app.json")));

        [Fact]
        public void DataOfAnOlderMajorVersionIsWipedAtStartAndTheBuildMajorSaved()
        {
            string folder = TempFolder();
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            var saved = AppStorage(folder);
            saved.Set(DataPersistenceCleaner.storageKey, new DataPersistenceCleaner.VersionState { Major = 0 });
            saved.SetString("LoginAccess.Save", "ada");

            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("frames 2");

            var after = AppStorage(folder);
            Assert.False(after.HasKey("LoginAccess.Save"));
            Assert.Equal(new Version(BuildEnv.instance.GetBuildVersion()).Major,
                after.Get<DataPersistenceCleaner.VersionState>(DataPersistenceCleaner.storageKey).Major);
            Assert.False(Directory.Exists(Path.Combine(folder, "data")));
            Directory.Delete(folder, true);
        }
    }
}
