/*
 * Follows the controller's WorldPoint to point a spark effect along the drag direction and to
 * switch a trail on and off. Update rotates the spark only after the point has moved more than 0.5
 * units from the last recorded position. SetEmit(true) only arms the trail: UpdateEmit, called
 * from every Update, turns emitting on at the third call. SetEmit(false) stops emitting and resets
 * that count.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class SliceTrail : MonoBehaviour
    {
        WordProblemController controller;

        ParticleSystem fxSpark;

        TrailRenderer trailRenderer;

        bool startEmit;
        int countBeforeEmit;

        Vector2 oldPos;

        AudioSource myAudio;
        void Awake()
        {
            myAudio = GetComponent<AudioSource>();
            controller = FindObjectOfType<WordProblemController>();
            fxSpark = GetComponentInChildren<ParticleSystem>();
            // Takes the current point as the starting position, so the first rotation waits for a
            // real move away from it.
            oldPos = controller.WorldPoint;
            trailRenderer = GetComponent<TrailRenderer>();

            SetEmit(false);
        }

        void Update()
        {
            Vector2 currentPoint = controller.WorldPoint;
            if(Vector3.Distance(currentPoint, oldPos) > 0.5f)
            {
                float dirX = currentPoint.x - oldPos.x;
                // Converts Atan2's radians to degrees; a move straight up gives 90, so the spark
                // is set to 70.
                float angle = Mathf.Atan2(currentPoint.y - oldPos.y, dirX) * 180 / Mathf.PI;

                fxSpark.transform.eulerAngles = new Vector3(0, 0, angle - 20);
                oldPos = currentPoint;
            }

            UpdateEmit();
        }

        public void PlaySpark()
        {
            if (!fxSpark.isPlaying)
                fxSpark.Play();
        }

        public void StopSpark()
        {
            if (fxSpark.isPlaying)
                fxSpark.Stop();
        }

        public void Slice()
        {
            myAudio.Play();
        }

        public void SetEmit(bool start)
        {
            startEmit = start;
            if(startEmit == false)
            {
                countBeforeEmit = 0;
                trailRenderer.emitting = false;
            }
        }

        public void UpdateEmit()
        {
            if (!startEmit)     return;

            countBeforeEmit++;
            // The count goes 1, 2, 3 over three Updates, so the trail starts on the third.
            if(countBeforeEmit > 2)
            {
                trailRenderer.emitting = true;
            }
        }
    }
}
