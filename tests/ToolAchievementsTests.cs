/*
 * Checks place-value achievements. One test injects the scene's live number model into an
 * achievement loaded from an id and evaluates it as cubes are added through the Player. The other
 * checks the targets the loader derives from a decimal and from an equation id.
 */
using Player;
using TalreLin.School.Core.Achievements.Components;
using TalreLin.School.Core.Achievements.Loaders;
using TalreLin.School.Core.Tools.PlaceValueCube.Model;
using VALROVIA.Achievements;
using Xunit;
using Zenject;

namespace Tests
{
    public class ToolAchievementsTests
    {
        [Fact]
        public void APlaceValueTaskIsMetByTheCubesOnTheTableOnceTheirValueIsTheExpressions()
        {
            var player = new Session();
            player.Start("ScToolPlaceValue");
            player.Run("frames 2");
            // The id's expression 4*3 sets a target of 12. The achievement's component gets the
            // scene's number model through a throwaway container.
            var achievement = (Achievement)new AchievementPlaceValueLoader().Load("placevalue_text_4*3");
            var container = new DiContainer();
            container.Bind<PlaceValueNumberModel>().FromInstance(Session.Find("PlaceValue/NumberModel").GetComponent<PlaceValueNumberModel>());
            container.Inject(achievement.GetComponent<AchievementPlaceValue>());

            player.Run("click Canvas/Pipes/Tens");
            player.Run("wait 1");
            Assert.False(achievement.Evaluate());

            player.Run("click Canvas/Pipes/Units");
            player.Run("click Canvas/Pipes/Units");
            player.Run("wait 1");
            Assert.True(achievement.Evaluate());
        }

        [Fact]
        public void APlaceValueTaskKeepsItsDecimalTargetAndSolvesItsEquation()
        {
            var decimalTask = (Achievement)new AchievementPlaceValueLoader().Load("placevalue_text_2.01");
            // The decimal 2.01 is stored as 2010, i.e. 2.01 × 1000. The equation x+3=7 is solved
            // for x, giving 4.
            Assert.Equal(2010, decimalTask.GetComponent<AchievementPlaceValue>().Target.GetValue());
            var equation = (Achievement)new AchievementPlaceValueLoader().Load("placevalue_text_x+3=7");
            Assert.Equal(4, equation.GetComponent<AchievementPlaceValue>().Target.GetValue());
        }
    }
}
