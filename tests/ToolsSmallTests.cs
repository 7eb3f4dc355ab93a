using System;
using System.IO;
using System.Linq;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Tools.PersoShape;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsSmallTests
    {
        /// <summary>Starts a tool scene and plays its Player script.</summary>
        private static Player.Session Play(string scene, string script)
        {
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "tools-small-" + Guid.NewGuid()));
            player.Start(scene);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)))
            {
                player.Run(line);
            }
            return player;
        }

        [Fact]
        public void TheBoxesCountTheCubesAddedAndRemovedByTheirButtonsAndTheFreezeButtonStopsThemAll()
        {
            var player = Play("ScToolPlaceValueBoxes", "tool-placevalueboxes.txt");
            Assert.Equal("1", Player.Session.Find("Canvas/Units/Count").GetComponent<Text>().text);
            Assert.Equal("1", Player.Session.Find("Canvas/Tens/Count").GetComponent<Text>().text);
            Assert.Equal(1, Player.Session.Find("PlaceValueBoxes/Units/Spawn").transform.childCount);
            Assert.True(Player.Session.Find("PlaceValueBoxes/Tens/Spawn").transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);

            // With no cube left, a removal changes nothing.
            player.Run("click Canvas/Units/Remove");
            player.Run("click Canvas/Units/Remove");
            Assert.Equal("0", Player.Session.Find("Canvas/Units/Count").GetComponent<Text>().text);
            player.Quit();
        }

        [Fact]
        public void TheNoomFenceCounterMovesToTheColumnAndRowOfItsValue()
        {
            var player = Play("ScToolNoomFence", "tool-noomfence.txt");
            // 12 in base 10: column 1, row 2, centred in its cell.
            Vector3 position = Player.Session.Find("NoomFence/Counter").transform.localPosition;
            Assert.Equal(1f, position.x, 2);
            Assert.Equal(1.5f, position.y, 2);

            // 10 tops column 0 rather than opening column 1.
            player.Run("click Canvas/Minus");
            player.Run("click Canvas/Minus");
            player.Run("wait 3");
            position = Player.Session.Find("NoomFence/Counter").transform.localPosition;
            Assert.Equal(0f, position.x, 2);
            Assert.Equal(9.5f, position.y, 2);
            player.Quit();
        }

        [Fact]
        public void TheSnapBeamStretchesAndTurnsToFollowTheDraggedPiece()
        {
            var player = Play("ScToolSnapBeam", "tool-snapbeam.txt");
            Transform beam = Player.Session.Find("SnapBeam").transform;
            Transform sprite = Player.Session.Find("SnapBeam/Sprite").transform;
            // The piece went from 2,0 to 2,2: the beam is centred between it and the origin, its 0.5-unit frame scaled to
            // the distance (2.83 units) and turned from upright to point along the diagonal.
            Assert.Equal(1f, beam.position.x, 2);
            Assert.Equal(1f, beam.position.y, 2);
            Assert.Equal(Mathf.Sqrt(8) / 0.5f, sprite.localScale.y, 2);
            Assert.Equal(135f, sprite.rotation.eulerAngles.z, 1);
            player.Quit();
        }

        [Fact]
        public void TheLensFollowsItsDraggedHandleAndCropsTheSecondCamerasPictureToItsSize()
        {
            var player = Play("ScToolLens", "tool-lens.txt");
            Transform screen = Player.Session.Find("Lens/Root/Anchor/Screen").transform;
            // The handle went from 1,1 to 3,2 past the lens's corner: a 3 x 2 screen, its right border and top-right corner
            // moved with it.
            Assert.Equal(3f, screen.localScale.x, 3);
            Assert.Equal(2f, screen.localScale.y, 3);
            Assert.Equal(3f, Player.Session.Find("Lens/CornerUR").transform.localPosition.x, 3);
            Assert.Equal(2f, Player.Session.Find("Lens/CornerUR").transform.localPosition.y, 3);
            // The main camera frames 17.78 x 10 units around the origin: the lens crops that share of the picture, from its
            // corner at -2,-1.
            Material material = screen.GetComponent<Renderer>().material;
            float width = 10f * Screen.width / Screen.height;
            Assert.Equal(3f / width, material.mainTextureScale.x, 3);
            Assert.Equal(0.2f, material.mainTextureScale.y, 3);
            Assert.Equal((width / 2 - 2) / width, material.mainTextureOffset.x, 3);
            Assert.Equal(0.4f, material.mainTextureOffset.y, 3);
            Assert.IsType<RenderTexture>(material.mainTexture);
            player.Quit();
        }

        [Fact]
        public void AShapeCharacterMadeByTheCreatorIsSortedByTagsThatFollowItsPoseColourAndArms()
        {
            var player = Play("ScToolShapeCharacters", "tool-shapecharacters.txt");
            var tags = UnityEngine.Object.FindObjectsOfType<PersoTags>().Single();
            // Legs show in the "haut" pose only; the red is named by the nearest named colour.
            Assert.Equal(new[] { "Carre", "Rouge", "Bras", "Jambe", "sourire" }, tags.GetLTags());
            Assert.Equal("CarreHaut", tags.GetComponent<PersoShapeBase>().m_Spr.sprite.name);

            // Made again from its config, a character comes back with the same tags.
            var config = (PersoShapeConfig)tags.GetComponent<PersoShapeBase>().GetConfig();
            var copy = UnityEngine.Object.FindObjectOfType<PersoShapeCreator>().Create(config, true);
            Assert.Equal(tags.GetLTags(), copy.GetComponent<PersoTags>().GetLTags());
            player.Quit();
        }

        [Fact]
        public void InTeacherModeTheHKeyShowsTheTeachersHandWhichFollowsThePointer()
        {
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "tools-small-" + Guid.NewGuid()));
            player.Start("ScToolTeacherHand");
            Assert.False(Player.Session.Find("TeacherHand/Finger").activeSelf);
            Zenject.ProjectContext.Instance.Container.Resolve<TeacherMode>().Active = true;
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "tool-teacherhand.txt")))
            {
                player.Run(line);
            }
            Transform finger = Player.Session.Find("TeacherHand/Finger").transform;
            Assert.True(finger.gameObject.activeSelf);
            Assert.Equal(2f, finger.position.x, 2);
            Assert.Equal(1f, finger.position.y, 2);
            // Pressed, the hand is half see-through.
            Assert.Equal(0.5f, finger.GetComponentInChildren<SpriteRenderer>().color.a, 2);

            // H again hides it.
            player.Run("key H");
            Assert.False(finger.gameObject.activeSelf);
            player.Quit();
        }
    }
}
