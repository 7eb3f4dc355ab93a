/*
 * Component that decodes image bytes from a TextAsset into a sprite. It assigns that sprite as the
 * achievement's Image when initialized.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Achievements;

namespace VALROVIA.Achievements
{
    public class ThumbnailImageFromBytes : AchievementComponent, IAchievementThumbnailImageProvider, IInitializable
    {
        [SerializeField]
        private TextAsset imageBytes = default;

        public void Initialize()
        {
            // Uses the achievement reference, so Initialize(IAchievement) must have run first.
            achievement.Image = Obtain();
        }

        public TextAsset ImageBytes { get { return imageBytes;} }
        public Sprite Obtain()
        {
            // The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image.
            var tex = new Texture2D(2, 2);
            tex.LoadImage(imageBytes.bytes);
            // The sprite covers the whole texture, with its pivot at the centre.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
}
