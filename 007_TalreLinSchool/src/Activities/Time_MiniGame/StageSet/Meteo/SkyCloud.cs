/*
 * Spawns copies of a template cloud sprite at random points inside a rectangle, then each frame
 * fades and slides them by the in-game date from DateTimeManager. Start builds the list and
 * destroys the template; Update walks the same list and changes only each sprite's alpha, x and z,
 * so the y chosen at spawn stays fixed. Both the fade and the drift are sums of cosines of the
 * in-game seconds, each cosine with its own frequency.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TalreLin.School.Activities.Time_MiniGame.DateTime;

namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo
{
    public class SkyCloud : MonoBehaviour
    {
        private const int SECONDS_PER_YEAR = 60 * 60 * 24 * 365;

        /// <summary>
        /// Per-cloud state: spawn position, its sprite, and two angular speeds in radians per
        /// in-game second.
        /// </summary>
        public class Cloud
        {
            public Vector3 position;
            public float omegaI;
            public float omegaA;
            public SpriteRenderer sprite;

            public Cloud(Transform parent, SpriteRenderer sprite, Vector3 position, float scale, float omegaA, float omegaI)
            {
                sprite.transform.SetParent(parent);
                this.sprite = sprite;
                this.position = position;
                this.omegaA = omegaA;
                this.omegaI = omegaI;
                this.sprite.transform.position = position;
                this.sprite.transform.localScale = new Vector3(scale, scale, scale);
            }
        }

        [SerializeField] [Header("Dependencies")] private DateTimeManager dateTimeManager;

        /// <summary>
        /// A cloud to use as a template for copying.
        /// </summary>
        [SerializeField] private SpriteRenderer cloud;

        [Header("Parameters")]
        /// <summary>
        /// The amount of clouds that will be spawned in when the game starts.
        /// </summary>
        [SerializeField]
        private int cloudCount;

        /// <summary>
        /// The left border of the sky.
        /// </summary>
        [SerializeField]
        private float xMin;

        /// <summary>
        /// The right border of the sky.
        /// </summary>
        [SerializeField]
        private float xMax;

        /// <summary>
        /// The bottom border of the sky.
        /// </summary>
        [SerializeField]
        private float yMin;

        /// <summary>
        /// The top border of the sky.
        /// </summary>
        [SerializeField]
        private float yMax;

        /// <summary>
        /// Weights of the slow cosine terms in the alpha and drift sums; individualFactor weighs
        /// only the per-cloud omegaI term of the drift.
        /// </summary>
        [SerializeField] private float summerFactor = 0.5f;
        [SerializeField] private float positionFactor = 0.5f;
        [SerializeField] private float individualFactor = 0.03f;

        private readonly List<Cloud> clouds = new List<Cloud>();

        private void Start()
        {
            // Falls back to a scene object named cloud1 when no template is assigned.
            cloud = cloud ? cloud : GameObject.Find("cloud1").GetComponent<SpriteRenderer>();
            for (int index = 0; index < cloudCount; index++)
            {
                // omegaA completes one cycle per 365-day year; omegaI is that times an integer
                // from 60 to 119, because the integer Range excludes its maximum. Scale is drawn
                // from 0.8 to 2.
                clouds.Add
                (
                    new Cloud
                    (
                        cloud.transform.parent,
                        Instantiate(cloud),
                        GetRandomPosition(xMin, xMax, yMin, yMax),
                        UnityEngine.Random.Range(0.8f, 2f),
                        (2f * Mathf.PI / SECONDS_PER_YEAR),
                        (2f * Mathf.PI / SECONDS_PER_YEAR) * UnityEngine.Random.Range(60, 120)
                    )
                );
            }

            // The template is destroyed only after every copy has been instantiated from it.
            Destroy(this.cloud.gameObject);
        }

        private Vector3 GetRandomPosition(float xMin, float xMax, float yMin, float yMax)
        {
            var x = UnityEngine.Random.Range(xMin, xMax);
            var y = UnityEngine.Random.Range(yMin, yMax);
            return new Vector3(x, y);
        }

        private void Update()
        {
            for (int i = 0; i < clouds.Count; i++)
            {
                var cloud = clouds[i];

                var time = dateTimeManager.GetDateTime();
                // Seconds from DayOfYear plus the time of day, held in double; the alpha terms
                // cast it to float while the drift terms stay in double.
                var totalSeconds = (double)time.DayOfYear * 24 * 60 * 60 + time.TimeOfDay.TotalMilliseconds / 1000d;

                var color = cloud.sprite.color;
                // The sum is clamped to [-0.25, 0.75] and shifted by 0.25, so alpha lands in [0,
                // 1]. When every cosine is 1, the default summerFactor gives 1 + 0.5 + 0.5 + 1 =
                // 3, clamped to 0.75, alpha 1.
                color.a = Mathf.Clamp(
                    Mathf.Cos(cloud.omegaI * (float)totalSeconds)
                    + Mathf.Cos(cloud.omegaA * (float)totalSeconds) * this.summerFactor
                    + Mathf.Cos(cloud.omegaA * 2f * (float)totalSeconds) * this.summerFactor
                    + Mathf.Cos(cloud.omegaA * 100f * (float)totalSeconds) * 2f * this.summerFactor, -0.25f, 0.75f) + 0.25f;
                cloud.sprite.color = color;

                //Move the cloud to a random amount determined by lots of different sin waves. 
                double offset = (System.Math.Cos(cloud.omegaI * totalSeconds) * individualFactor
                                 + System.Math.Cos(cloud.omegaA * 24d * totalSeconds) * positionFactor
                                 + System.Math.Cos(cloud.omegaA * 56d * totalSeconds) * positionFactor
                                 + System.Math.Cos(cloud.omegaA * 78d * totalSeconds) * positionFactor) * 7d;

                // Repeat wraps the drifted x into [0, xMax), then subtracting half of xMax centres
                // it; with xMax 10, a drifted x of 13 wraps to 3 and becomes -2.
                cloud.sprite.transform.SetLocalX(Mathf.Repeat(cloud.position.x + (float)offset, xMax) - xMax * 0.5f);
                cloud.sprite.transform.SetLocalZ(0f);
            }
        }
    }
}
