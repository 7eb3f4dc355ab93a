/*
 * Checks the multiplication box machine against optional targets and can draw a thumbnail for the
 * achievement. A field set to -1 means that value is not checked. Evaluate compares the left area,
 * right area and multiplier of the scene's MultBoxMachine with whichever targets are set. Obtain
 * passes the same targets to an injected thumbnail generator and wraps the resulting texture in a
 * sprite.
 */
using TalreLin.School.Activities.MultBox_Sandbox;
using TalreLin.School.Activities.MultBox_Sandbox.Achievement;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementMultBox : AchievementComponent, IAchievementEvaluator, IAchievementThumbnailImageProvider
    {
        [SerializeField] private bool automaticThumbnail = true;
        /// <summary>
        /// -1 acts as a wildcard; with only numberOfBoxes set to 4, any machine with multiplier 4
        /// passes.
        /// </summary>
        [SerializeField] private int leftValue = -1, rightValue = -1, numberOfBoxes = -1;
        [InjectOptional] private AchievementMultBoxThumbnailGenerator thumbnailGenerator = default;
 
        public bool Evaluate()
        {
            MultBoxMachine machineInstance = FindObjectOfType<MultBoxMachine>();
            // Each test is skipped when its target is -1, so with all three left at -1 Evaluate
            // returns true for any machine state.
            if (leftValue != -1 && leftValue != machineInstance.GetValueOnArea(MultBoxMachine.Area.OnLeft))
                return false;
            if (rightValue != -1 && rightValue != machineInstance.GetValueOnArea(MultBoxMachine.Area.OnRight))
                return false;
            if (numberOfBoxes != -1 && numberOfBoxes != machineInstance.GetMultiplier())
                return false;
 
            return true;
        }

        public Sprite Obtain()
        {
            if (automaticThumbnail)
            {
                // The generator is optional to inject, so a component that asks for an automatic
                // thumbnail without one throws instead of returning a blank image.
                if (!thumbnailGenerator)
                {
                    throw new System.InvalidOperationException("no thumbnail generator found in for achievement " + name);
                }
                
                int l = leftValue;
                int r = rightValue;
                
                // When the box count is unset, unset sides are drawn as 0. For example, left 3,
                // right -1 and boxes -1 call InitAndShoot(-1, 3, 0). When a box count is given, -1
                // sides are passed through unchanged.
                if (numberOfBoxes == -1)
                {
                    if (leftValue == -1)
                    {
                        l = 0;
                    }

                    if (rightValue == -1)
                    {
                        r = 0;
                    }
                }

                
                
                Texture2D thumbnail = thumbnailGenerator.InitAndShoot(numberOfBoxes, l, r);

                // The sprite covers the whole texture with its pivot at the centre.
                return Sprite.Create(thumbnail,
                    new Rect(0, 0, thumbnail.width, thumbnail.height), new Vector2(0.5f, 0.5f)); 
            }

            // With automaticThumbnail off, null tells the caller that this component supplies no
            // image.
            return null;
        }

        public bool AutomaticThumbnail
        {
            get => automaticThumbnail;
            set => automaticThumbnail = value;
        }
        public int LeftValue
        {
            get => leftValue;
            set => leftValue = value;
        }
        public int RightValue
        {
            get => rightValue;
            set => rightValue = value;
        }
        public int NumberOfBoxes
        {
            get => numberOfBoxes;
            set => numberOfBoxes = value;
        }
    }
}
