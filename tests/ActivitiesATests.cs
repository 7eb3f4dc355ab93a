using System;
using System.IO;
using TalreLin.School.Activities.GeometryTransformation_Sandbox;
using TalreLin.School.Core.Achievements.Components;
using UnityEngine;
using VALROVIA.Achievements;
using Xunit;

namespace Tests
{
    public class ActivitiesATests
    {
        private static string Folder() => Path.Combine(Path.GetTempPath(), "acta-" + Guid.NewGuid());

        [Fact]
        public void TheSymmetrySandboxMirrorsAStrokeAndItsCheckMatchesTheDrawingItPulled()
        {
            string folder = Folder();
            var player = Start.Run(folder, "symmetry.txt");
            var draw = Start.ContainerOf("ScGeometryTransformation_Sandbox").Resolve<SymmetryDraw>();
            SymmetryDrawData data = draw.GetSymmetryData();
            // The stroke went left from the centre; with the horizontal symmetry each pixel has its mirror across x.
            int drawn = 0;
            for (int y = 0; y < data.height; y++)
                for (int x = 0; x < data.width; x++)
                    if (data.pixels[y * data.width + x] == Color.black)
                    {
                        drawn++;
                        Assert.Equal(Color.black, data.pixels[y * data.width + data.width - 1 - x]);
                    }
            Assert.True(drawn > 0);

            var task = ScriptableObject.CreateInstance<Achievement>();
            var check = task.AddComponent<AchievementSymmetry>();
            Start.ContainerOf("ScGeometryTransformation_Sandbox").Inject(check);
            check.PullState();
            Assert.True(check.Evaluate());
            player.Run("drag Drawing 0 300");
            player.Run("frames 2");
            Assert.False(check.Evaluate());
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
