/*
 * Animates a beam sprite by stepping through a list of frames at a fixed interval. It also
 * stretches, turns and centres the beam so that it spans two given world points, and lets callers
 * tint it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.FxSnap
{
    public class Beam : MonoBehaviour
    {
        [SerializeField]
        SpriteRenderer spriteRenderer;
        [SerializeField]
        List<Sprite> sprites;
        [SerializeField]
        private float treshold = 0.1f;

        float timeStamp;
        int currentIndex;

        void Update()
        {
            // Advances one frame whenever more than treshold seconds have passed since the last
            // switch, and the modulo wraps the index back to 0 after the last sprite.
            if (Time.time - timeStamp > treshold) {
                currentIndex++;
                currentIndex %= sprites.Count;
                spriteRenderer.sprite = sprites[currentIndex];
                timeStamp = Time.time;
            }
        }

        public void AnchorePoints(Vector3 pt1, Vector3 pt2)
        {
            float dist = Vector3.Distance(pt1, pt2);
            Vector3 diff = pt2 - pt1;
            // Adding 90 degrees lines the sprite's local y axis up with the segment; for pt1 (0,0)
            // and pt2 (0,2), atan2 gives 90 and the angle becomes 180 degrees.
            float rotAngle = (Mathf.Atan2(diff.y, diff.x) + Mathf.PI / 2) * Mathf.Rad2Deg;

            Sprite sprite = sprites[currentIndex];
            float spriteHeight = sprite.textureRect.height / sprite.pixelsPerUnit;

            // Dividing the distance by the sprite's height in world units makes the sprite exactly
            // as long as the segment; a 2-unit height over a distance of 6 gives a y scale of 3.
            spriteRenderer.transform.localScale = new Vector3(1f, dist / spriteHeight, 1f);
            spriteRenderer.transform.rotation = Quaternion.Euler(0, 0, rotAngle);

            transform.position = pt1 + diff * 0.5f;
        }

        public void SetColor(Color _color)
        {
            spriteRenderer.color = _color;
        }
    }
}
