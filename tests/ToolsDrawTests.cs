using System;
using System.IO;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsDrawTests
    {
        /// <summary>Starts a tool scene and plays its Player script.</summary>
        private static Player.Session Play(string scene, string script)
        {
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "tools-draw-" + Guid.NewGuid()));
            player.Start(scene);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)))
            {
                player.Run(line);
            }
            return player;
        }

        [Fact]
        public void ADragOnTheDrawingPaintsTheBrushColourAlongTheStrokeOnly()
        {
            var player = Play("ScToolDrawing", "tool-drawing.txt");
            var engine = Player.Session.Find("Drawing").GetComponent<BitmapDrawingToolSignal>();
            Texture2D texture = engine.TextureImageToDraw;
            // The stroke runs from the middle (256, 256) about 180 pixels to the right; the brush radius is 32 pixels.
            Assert.Equal(Color.red, texture.GetPixel(256, 256));
            Assert.Equal(Color.red, texture.GetPixel(400, 256));
            Assert.Equal(Color.white, texture.GetPixel(256, 356));
            Assert.Equal(Color.white, texture.GetPixel(100, 256));
            Assert.True(engine.CanUndo);
            engine.Undo();
            Assert.Equal(Color.white, engine.TextureImageToDraw.GetPixel(400, 256));
            player.Quit();
        }
    }
}
