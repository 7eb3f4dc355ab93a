/*
 * Keeps a vertical column of numbered platforms filled around the camera, creating them as the
 * view moves and destroying those that report they can go. Each Update recomputes a window of
 * numbers from the camera, regenerates only when the centre number changed, and then cleans up.
 * The platform list is kept sorted by number, and the mandatory list is sorted and free of
 * duplicates, so the searches can stop at their first match. Generation walks upward in steps of
 * at most maxStep and lands on every mandatory number it passes.
 */
using System;
using System.Collections.Generic;
using TalreLin.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using UnityEngine;
using Zenject;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class PlatformGenerationSystem : EntitySystem, IResetable
    {
        [Inject]
        Platform.Factory factory;

        [SerializeField] Transform platformContainer;

        public float platformDistancePerUnit = .5f;
        public float platformPreloadDistance = 5f;
        public int maxStep = 10;

        readonly List<Platform> platforms = new List<Platform>();
        readonly List<Platform> platformsTemp = new List<Platform>();

        readonly List<int> mandatoryPlatforms = new List<int>();

        /// <summary>
        /// Window bounds in platform numbers. bottomNumberStart holds the first computed bottom,
        /// and -1 means it has not been rolled yet.
        /// </summary>
        int upNumber = int.MaxValue;
        int centerNumber;
        int centerNumberOld = -1;
        int bottomNumber = -1;
        int bottomNumberStart = -1;

        public void Update()
        {
            RecalculateMinMaxBoundaries();

            // Comparing with the previous centre skips regeneration while the camera stays on the
            // same number.
            if (centerNumber != centerNumberOld)
            {
                GeneratePlatforms();
                centerNumberOld = centerNumber;
            }

            CleanUnusedPlatforms();
        }

        void GeneratePlatforms()
        {
            // When platforms exist within maxStep beyond the bounds, the walk starts at the
            // nearest one below the bottom and ends at the nearest one above the top, so new
            // platforms connect to old ones.
            int checkNext = GetSmallerNearestPlatformNumber(bottomNumber, maxStep);
            int start = checkNext != -1 ? checkNext : bottomNumber;

            checkNext = GetGreaterNearestPlatformNumber(upNumber, maxStep);
            int end = checkNext != -1 ? checkNext : upNumber;

            for (int i = start; i <= end;)
            {
                Platform platform = GetPlatform(i);
                if (!platform)
                {
                    platform = CreatePlatform(i);
                }

                // GetNext only returns a larger number, and the random step is at least 1, so i
                // strictly grows and the loop ends.
                int n = GetNext(platform.number, maxStep);
                if (n == -1)
                {
                    i += UnityEngine.Random.Range(1, maxStep + 1);

                }
                else
                {
                    i = n;
                }
            }
        }

        void RecalculateMinMaxBoundaries()
        {
            float upY = Camera.main.transform.position.y + 3.5f;
            float orthographicSize = Camera.main.orthographicSize;

            // Camera y 0, orthographicSize 5, 0.5 per unit and preload 5 give centre 7, distance
            // 10 + 10 = 20, top 27, and a bottom of -13 clamped to 1.
            centerNumber = Mathf.RoundToInt(upY / platformDistancePerUnit);
            int distance = Mathf.CeilToInt(orthographicSize / platformDistancePerUnit) + Mathf.CeilToInt(platformPreloadDistance / platformDistancePerUnit);
            upNumber = centerNumber + distance;
            bottomNumber = centerNumber - distance;
            bottomNumber = Mathf.Clamp(bottomNumber, 1, int.MaxValue);

            // Only the first call rolls the bottom: it adds 3 to maxStep, caps the result at
            // maxStep and pulls it down to the first mandatory number within maxStep. Later calls
            // restore that stored value, so the bottom does not follow the camera. From 1, a roll
            // of 5 gives 6, and a mandatory 4 makes it 4.
            if (bottomNumberStart == -1)
            {
                bottomNumber += UnityEngine.Random.Range(3, maxStep + 1);
                bottomNumber = Mathf.Clamp(bottomNumber, 0, maxStep);

                int mandatory = GetNextMandatory(0, maxStep);
                if (mandatory != -1)
                {
                    bottomNumber = Mathf.Clamp(bottomNumber, 0, mandatory);
                }

                bottomNumberStart = bottomNumber;
            }
            else
            {
                bottomNumber = bottomNumberStart;
            }
        }

        Platform CreatePlatform(int number)
        {
            Platform platform = factory.Create();

            platform.transform.SetParent(platformContainer);
            platform.number = number;
            platform.name += platform.number.ToString();

            // Platforms alternate halves by list size: an even count places the new one at a
            // random x in [-width, 0], an odd count in [0, width], where width is 60% of the half
            // view width.
            int dir = platforms.Count % 2;
            float width = Camera.main.orthographicSize * .6f * Camera.main.aspect;
            if (dir == 0)
            {
                platform.transform.position = new Vector3(UnityEngine.Random.Range(-width, 0), GetPlatformY(number), .05f * platform.number);
            }
            else
            {
                platform.transform.position = new Vector3(UnityEngine.Random.Range(0, width), GetPlatformY(number), .05f * platform.number);
            }

            if (platforms.Count % UnityEngine.Random.Range(2, 4) == 0)
                platform.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-15, 15));

            if (platforms.Count % UnityEngine.Random.Range(2, 4) == 0)
            {
                Vector3 scale = platform.transform.localScale;
                scale.x += UnityEngine.Random.Range(-.1f, .1f);
                scale.y += UnityEngine.Random.Range(-.1f, .1f);
                platform.transform.localScale = scale;
            }

            // Counting the platforms numbered up to the new one inserts it after equal numbers and
            // keeps the list ascending.
            int index = 0;
            foreach (Platform other in platforms)
            {
                if (other.number > platform.number) break;
                index++;
            }

            platforms.Insert(index, platform);

            return platform;
        }

        int GetNext(int number, int maxDistance)
        {
            int result = -1;
            // The list is ascending, so the first match is the nearest larger platform; a nearer
            // mandatory number replaces it.
            foreach (Platform platform in platforms)
            {
                if (platform.number > number && platform.number - number <= maxDistance)
                {
                    result = platform.number;
                    break;
                }
            }

            int mandatoryPlatform = GetNextMandatory(number, maxDistance);
            if (mandatoryPlatform != -1)
            {
                if (mandatoryPlatform < result || result == -1)
                {
                    result = mandatoryPlatform;
                }
            }

            return result;
        }

        int GetNextMandatory(int number, int maxDistance)
        {
            foreach (int mandatory in mandatoryPlatforms)
            {
                if (mandatory > number && mandatory - number <= maxDistance)
                {
                    return mandatory;
                }
            }

            return -1;
        }

        Platform GetPlatform(int number)
        {
            return platforms.Find(p => p.number == number);
        }

        public float GetPlatformY(int number)
        {
            return -5 + platformDistancePerUnit * number;
        }

        int GetSmallerNearestPlatformNumber(int index, int maxDistance)
        {
            int result = -1;
            foreach (Platform platform in platforms)
            {
                if (platform.number < index && index - platform.number <= maxDistance && platform.number > result)
                {
                    result = platform.number;
                }
            }

            return result;
        }

        int GetGreaterNearestPlatformNumber(int index, int maxDistance)
        {
            int result = -1;
            foreach (Platform platform in platforms)
            {
                if (platform.number > index && platform.number - index <= maxDistance && (result == -1 || platform.number < result))
                {
                    result = platform.number;
                }
            }

            return result;
        }

        void CleanUnusedPlatforms()
        {
            // Platforms are collected first and removed afterwards, because removing from the list
            // inside its foreach would throw.
            platformsTemp.Clear();

            foreach (Platform platform in platforms)
            {
                if (platform.CanBeDestroyed())
                {
                    Destroy(platform.gameObject);
                    platformsTemp.Add(platform);
                }
            }

            platforms.RemoveAll(p => platformsTemp.Contains(p));
        }

        public void OnReset()
        {
            foreach (Platform platform in platforms)
            {
                Destroy(platform.gameObject);
            }
            platforms.Clear();
            // The list was just cleared, so Find returns null and the stored bottom is always
            // dropped, to be rolled again on the next Update. Resetting centerNumberOld makes that
            // Update regenerate for any centre other than -1.
            if (!platforms.Find(p => p.number == bottomNumberStart))
            {
                bottomNumberStart = -1;
                bottomNumber = -1;
            }

            centerNumberOld = -1;
        }

        public void AddMandatoryPlatform(int platform)
        {
            // Numbers are inserted in ascending order with duplicates skipped, which
            // GetNextMandatory relies on to return the nearest one.
            if (!mandatoryPlatforms.Contains(platform))
            {
                int index = 0;
                foreach (int other in mandatoryPlatforms)
                {
                    if (other > platform) break;
                    index++;
                }
                mandatoryPlatforms.Insert(index, platform);
            }
        }

        public void RemoveMandatoryPlatform(int platform)
        {
            if (mandatoryPlatforms.Contains(platform))
            {
                mandatoryPlatforms.Remove(platform);
            }
        }
    }
}
