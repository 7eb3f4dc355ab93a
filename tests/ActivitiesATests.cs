/*
 * Plays activities through Player sessions booted from scripted lines, stopping a script partway
 * where a test takes over with its own drags and clicks: the card-line level game and quiz, the
 * calligraphy card, the card-blitz curtain and the symmetry sandbox. Drop and RightIndex place
 * hand cards by screen position against the values of the line's cards, so a test can make a drop
 * in order or out of it on purpose. State is read from scene objects, from scene containers
 * through Start.ContainerOf and from saved progressions, with a second session on the same folder
 * where persistence is checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalreLin.School.Activities.Calligraphy_Quiz.Scripts;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.View.Heart;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Progression;
using UnityEngine.EventSystems;
using TalreLin.School.Activities.GeometryTransformation_Sandbox;
using TalreLin.School.Core.Achievements.Components;
using UnityEngine;
using VALROVIA.Achievements;
using Xunit;

namespace Tests
{
    public class ActivitiesATests
    {
        /// <summary>
        /// A new temporary folder per test, deleted at its end, so no test sees another's saves.
        /// </summary>
        private static string Folder() => Path.Combine(Path.GetTempPath(), "acta-" + Guid.NewGuid());

        /// <summary>A new Player session on the folder, booted, with the Player script's lines run up to the first one starting
        /// with <paramref name="stop"/>.</summary>
        private static Player.Session RunUntil(string folder, string script, string stop)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // The first line starting with stop is not run, nor anything after it; the test goes
            // on from there itself.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)).TakeWhile(l => !l.StartsWith(stop)))
                player.Run(line);
            return player;
        }

        /// <summary>
        /// A card's value is its ContentVerification text parsed as a float; text that is not a
        /// number throws.
        /// </summary>
        private static float Value(CardView card) => float.Parse(card.ContentVerification);

        /// <summary>Drags a hand card into the line, dropped between the line's cards so that it lands at this index.</summary>
        private static void Drop(CardLineViewManager board, CardView card, int index)
        {
            var line = board.GameDeck.Cards.Select(c => c.transform.position.x).ToList();
            // The x of the drop: just left of the first card for index 0, just right of the last
            // for index Count, else midway between its two neighbours. With cards at x -2, 0 and
            // 2: index 0 gives -3, index 3 gives 3, index 1 gives -1.
            float x = index == 0 ? line[0] - 1 : index == line.Count ? line[line.Count - 1] + 1 : (line[index - 1] + line[index]) / 2;
            // The point is taken at the line's height and converted to screen pixels; assigning to
            // Vector2 drops z.
            Vector2 to = Camera.main.WorldToScreenPoint(new Vector3(x, board.GameDeck.transform.position.y, 0));
            // The drag is the offset from the card's current screen point to the target.
            PointerDevice.Drag(card.gameObject, to - PointerDevice.ScreenPointOf(card.gameObject));
        }

        /// <summary>The index where the hand card keeps the line in order.</summary>
        private static int RightIndex(CardLineViewManager board, CardView card) => board.GameDeck.Cards.Count(c => Value(c) < Value(card));

        [Fact]
        public void TheCardLineLevelGameOpenedFromItsCardTakesAHeartPerRefusedCardAndSavesTheNextLevelOnceTheLineIsDone()
        {
            string folder = Folder();
            // Runs cardlinegame.txt up to its first line starting with tree, leaving the level
            // open for the drops below.
            var player = RunUntil(folder, "cardlinegame.txt", "tree");
            var board = UnityEngine.Object.FindObjectOfType<CardLineViewManager>();
            var hearts = UnityEngine.Object.FindObjectOfType<HeartCounterView>();
            Assert.Equal("1", Player.Session.Find("Canvas/Level").GetComponent<Text>().text);
            Assert.Equal(3, hearts.GetHeartCount());
            Assert.Equal(2, board.PlayerDeck.CardCount);

            CardView card = board.PlayerDeck.Cards.First();
            // Index 0, or 1 where 0 is the right place, so the drop is out of order and costs a
            // heart: 3 become 2.
            Drop(board, card, RightIndex(board, card) == 0 ? 1 : 0);
            player.Run("frames 2");
            Assert.Equal(2, hearts.GetHeartCount());
            // Each card of the hand is dropped where it keeps the line in order, with two frames
            // after each drop for the board to take it.
            while (board.PlayerDeck.CardCount > 0)
            {
                card = board.PlayerDeck.Cards.First();
                Drop(board, card, RightIndex(board, card));
                player.Run("frames 2");
            }
            player.Run("wait 8");
            // CurrentLevel 1 while the label reads "2": the label is expected to show the level
            // plus one.
            Assert.Equal(1, UnityEngine.Object.FindObjectOfType<CardLineGame>().CurrentLevel);
            Assert.Equal("2", Player.Session.Find("Canvas/Level").GetComponent<Text>().text);
            // Finishing the line leaves the hearts at 3 again.
            Assert.Equal(3, hearts.GetHeartCount());

            // Back on the hub, and in again from the card on the next start (the hub shows the session left): the level reached is the one played.
            player.Run("click Canvas/ButtonHome");
            player.Run("wait 2");
            player.Quit();
            // A new session on the same folder opens the game from its hub card; CurrentLevel
            // still 1 shows the level reached was saved.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in new[] { "wait 2", "click Canvas/Hub/SessionBasic/Basic/Content/Gym_CardLineGame_MiniGame", "frames 2" })
                player.Run(line);
            Assert.Equal(1, UnityEngine.Object.FindObjectOfType<CardLineGame>().CurrentLevel);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCardLineQuizOpenedFromItsCardRefusesACardOutOfOrderKeepsOneInOrderAndSavesItsStarsOnceBothLinesAreDone()
        {
            string folder = Folder();
            var player = RunUntil(folder, "cardline.txt", "tree");
            var board = UnityEngine.Object.FindObjectOfType<CardLineViewManager>();
            var quiz = UnityEngine.Object.FindObjectOfType<TalreLin.School.Activities.CardLine.Quiz.CardLineQuiz>();
            // The quiz starts with one card in the line and three in the hand.
            Assert.Equal(1, board.GameDeck.CardCount);
            Assert.Equal(3, board.PlayerDeck.CardCount);

            // A card dropped where the line would be out of order goes back to the hand, counted as an error.
            CardView card = board.PlayerDeck.Cards.First();
            Drop(board, card, RightIndex(board, card) == 0 ? 1 : 0);
            player.Run("frames 2");
            Assert.Equal(1, board.GameDeck.CardCount);
            Assert.True(board.PlayerDeck.ContainsCard(card));
            // errors[0] is the error count of the first line, one for the refused card.
            Assert.Equal(1, quiz.GetState().errors[0]);

            // Dropped in order, it stays in the line; the rest of the hand too, and the next line is dealt.
            for (int question = 0; question < 2; question++)
            {
                while (board.PlayerDeck.CardCount > 0)
                {
                    card = board.PlayerDeck.Cards.First();
                    Drop(board, card, RightIndex(board, card));
                    player.Run("frames 2");
                    Assert.True(board.GameDeck.ContainsCard(card));
                }
                // The line's values in their order must equal the same values sorted.
                Assert.Equal(new List<float>(board.GameDeck.Cards.Select(Value).OrderBy(v => v)), board.GameDeck.Cards.Select(Value));
                player.Run("wait 8");
            }

            var progressions = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>();
            // The progressions are loaded again before reading, so the asserts look at what the
            // quiz stored.
            progressions.Load();
            var saved = (ActivityQuizProgression)progressions.GetProgression("Gym_CardLine_Quiz_Default");
            // One error on the first line and none on the second, for 1 star.
            Assert.Equal(new List<int> { 1, 0 }, saved.errors);
            Assert.Equal(1, saved.stars);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCardLineQuizDealtAgainFromTheTeachersConfigNavigationCountsARefusedCardOnceAndKeepsACardOnce()
        {
            string folder = Folder();
            var player = RunUntil(folder, "cardline.txt", "tree");
            // Taken before the line is dealt again, to show the same quiz keeps counting
            // afterwards.
            var quiz = UnityEngine.Object.FindObjectOfType<TalreLin.School.Activities.CardLine.Quiz.CardLineQuiz>();
            // The line being played, the teacher's config navigation deals it again.
            player.Run("click Canvas/ConfigNavigation/nextButton");
            player.Run("wait 5");
            var board = UnityEngine.Object.FindObjectOfType<CardLineViewManager>();
            CardView card = board.PlayerDeck.Cards.First();
            Drop(board, card, RightIndex(board, card) == 0 ? 1 : 0);
            player.Run("frames 2");
            // Still 1 after the line is dealt again: the refused card is counted once, not once
            // per deal.
            Assert.Equal(1, quiz.GetState().errors[0]);
            card = board.PlayerDeck.Cards.First();
            Drop(board, card, RightIndex(board, card));
            player.Run("frames 2");
            // The line's first card plus the one kept card.
            Assert.Equal(2, board.GameDeck.CardCount);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCalligraphyCardDealtByItsDeckEndsOnlyOnceItsNumberIsTracedFromItsStartAndTheDeckDealsTheNextLevel()
        {
            string folder = Folder();
            var player = RunUntil(folder, "calligraphy.txt", "drag");
            var card = UnityEngine.Object.FindObjectOfType<ScCardDraw>();
            // The first card dealt asks for a 1.
            Assert.Equal(1, card.m_NumberTarget);
            int ended = 0;
            // Counts each end the card reports, so the drags below can show it ends once and not
            // before.
            card.EndDrawCardEvent += image => ended++;

            player.Run("drag Canvas/Cards/Card/Draw(Clone)/FingerTrailBis 300 0");
            player.Run("frames 2");
            // A drag along the finger trail alone does not complete the drawing, so the card does
            // not end.
            Assert.False(card.m_DrawArea.IsComplete());
            Assert.Equal(0, ended);

            // Traced: the deck's end is the quiz's right answer, and the deck deals the config's next level, a 2.
            player.Run("drag Canvas/Cards/Card/Draw(Clone)/TutorTrailBis 0 -894");
            player.Run("frames 2");
            Assert.Equal(1, ended);
            // With the first card traced, the quiz's progression is at 0.5.
            Assert.Equal(0.5f, UnityEngine.Object.FindObjectOfType<CalligraphyQuiz>().GetState().progression);
            // Single throws unless only the next card, asking for a 2, is left.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ScCardDraw>().Single().m_NumberTarget);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCardBlitzCurtainOpenedFromItsCardStaysDownOnAnEarlyClickAndLiftsOnALaterOne()
        {
            string folder = Folder();
            // Runs cardblitz.txt up to its first curtain click, which is then made at once, before
            // the curtain can lift.
            var player = RunUntil(folder, "cardblitz.txt", "click Canvas/Curtain");
            player.Run("click Canvas/Curtain");
            Assert.True(Player.Session.Find("Canvas/Curtain").activeSelf);
            // After a second of play, the same click lifts the curtain.
            player.Run("wait 1");
            player.Run("click Canvas/Curtain");
            Assert.False(Player.Session.Find("Canvas/Curtain").activeSelf);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheSymmetrySandboxMirrorsAStrokeAndItsCheckMatchesTheDrawingItPulled()
        {
            string folder = Folder();
            // The whole script is run before the checks.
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
            // Fails if nothing was drawn, so the mirror loop cannot pass empty.
            Assert.True(drawn > 0);

            var task = ScriptableObject.CreateInstance<Achievement>();
            var check = task.AddComponent<AchievementSymmetry>();
            // The check is filled from the sandbox scene's container, as in the game, and
            // PullState then reads the current drawing into it.
            Start.ContainerOf("ScGeometryTransformation_Sandbox").Inject(check);
            check.PullState();
            Assert.True(check.Evaluate());
            // A new stroke changes the drawing; with no new PullState, Evaluate no longer matches
            // it.
            player.Run("drag Drawing 0 300");
            player.Run("frames 2");
            Assert.False(check.Evaluate());
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
