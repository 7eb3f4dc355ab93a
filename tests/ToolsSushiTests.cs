using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsSushiTests
    {
        [Fact]
        public void ThreeByFourSushiRotatedAndSlicedShowsTheNewExpressions()
        {
            var player = new Player.Session();
            player.Start("ScToolSushi");
            var steps = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-sushi.txt"))
                .Where(line => line != "" && !line.StartsWith("#") && !line.StartsWith("tree")).ToList();
            Text board() => Player.Session.Find("Canvas/Board").GetComponentInChildren<Text>();
            player.Run(steps[0]);
            Assert.Equal("3 * 4\n= 12", board().text);
            int rotated = steps.IndexOf("wait 1");
            foreach (string line in steps.Skip(1).Take(rotated))
            {
                player.Run(line);
            }
            Assert.Equal("4 * 3\n= 12", board().text);
            foreach (string line in steps.Skip(rotated + 1))
            {
                player.Run(line);
            }
            Assert.Equal("2 * 3 + 2 * 3\n=6 + 6", board().text);
            Assert.Equal(2, Player.Session.Find("Sushis").transform.childCount);
        }

        [Fact]
        public void TheBeltDroppedOnAThreeByOneSushiMultipliesItAndItsCoverTakesTheArraysSize()
        {
            var player = new Player.Session();
            player.Start("ScToolSushi");
            var steps = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-sushi.txt"))
                .Where(line => line != "" && !line.StartsWith("#") && !line.StartsWith("tree")).ToList();
            player.Run("frames 2");
            var sushi = Player.Session.Find("BeltSushi").GetComponent<TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Sushi>();
            UnityEngine.GameObject cover = Player.Session.Find("BeltSushi/Cover");
            // A side of 1: the cover's sprite, collider and label rect are zero-sized.
            Assert.Equal(UnityEngine.Vector2.zero, cover.GetComponent<UnityEngine.SpriteRenderer>().size);
            foreach (string line in steps.Skip(steps.IndexOf("drag Belt to BeltSushi")))
            {
                player.Run(line);
            }
            Assert.Equal((3, 4), (sushi.Multiplier, sushi.Multiplicand));
            Assert.Contains("3 * 4\n= 12", Player.Session.Find("Canvas/Board").GetComponentsInChildren<Text>().Select(text => text.text));
            Assert.Null(UnityEngine.GameObject.Find("Belt"));
            // Now 4 x 3: the sprite takes the size and its border, the colliders and label rect the size, the label the
            // smaller side times 0.75.
            Assert.Equal(new UnityEngine.Vector2(4.2f, 3.2f), cover.GetComponent<UnityEngine.SpriteRenderer>().size);
            Assert.Equal(new UnityEngine.Vector2(4, 3), cover.GetComponent<UnityEngine.BoxCollider2D>().size);
            Assert.Equal(new UnityEngine.Vector3(4, 3, 1), cover.GetComponent<UnityEngine.BoxCollider>().size);
            Assert.Equal(new UnityEngine.Vector2(4, 3), cover.GetComponentInChildren<TMPro.TextMeshPro>().rectTransform.sizeDelta);
            Assert.Equal(2.25f, Player.Session.Find("BeltSushi/Cover/Label").transform.localScale.x, 3);
            player.Quit();
        }
    }
}
