/*
 * Builds a horizontal run of platforms from a seeded random walk over integer levels, placing each
 * one a fixed step further right at a height set by its level. InitParamCamera sets both spacing
 * values from the screen size and jump range, and the values in effect when GeneratePlatforms runs
 * decide all positions. Each generation first destroys the previous run, and the last platform of
 * the new run is flagged.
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
    public class PlatformGenerationHorizontalSystem : EntitySystem, IResetable
    {
        [Inject]
        Platform.Factory factory;

        [SerializeField] Transform platformContainer;

        public float platformDistanceYPerUnit = 2f;
        public float platformDistanceXPerUnit = 2f;

        readonly List<Platform> platforms = new List<Platform>();

        public void Update()
        {
        }

        public void InitParamCamera(int minJump, int maxJump, float ScreenHalfSize, float ScreenRatio, int maxXMovement)
        {
            // Vertical spacing fits the largest jump magnitude into the half screen minus 4 units.
            // Horizontal spacing fits maxXMovement steps into the half screen minus 1, scaled by
            // the ratio. With half size 5, jumps -2 to 3, ratio 1.6 and maxXMovement 4, Y per unit
            // is 1/3 and X per unit is 1.6.
            int maxNumberMovement = System.Math.Max(System.Math.Abs(minJump), System.Math.Abs(maxJump)); 
            platformDistanceYPerUnit = (ScreenHalfSize - 4) / maxNumberMovement;
            platformDistanceXPerUnit = ((ScreenHalfSize - 1) * ScreenRatio) / maxXMovement;
        }

        public void GeneratePlatforms(int nbPlatform, int maxPlatform, int minJump, int maxJump, int randomSeed)
        {
            ClearPlatforms();
            // A fixed seed repeats the same level sequence. The tilt and scale jitter use
            // UnityEngine.Random and are not covered by it.
            var random = new System.Random(randomSeed);

            int platformLevel = 0;
            for (int platformIndex = 0; platformIndex < nbPlatform; platformIndex++)
            {
                // Next excludes its upper bound, so one draw moves by minJump to maxJump - 1
                // levels.
                int tempPlatform = platformLevel + random.Next(minJump, maxJump);
                // Draws again until the level stays within 0..maxPlatform and differs from the
                // current one. The loop gives up when even the smallest jump would pass
                // maxPlatform, or when no drawable jump reaches a new level within 0..maxPlatform.
                int lowestLevel = System.Math.Max(0, platformLevel + minJump);
                // Math.Max covers maxJump equal to minJump, where Next returns minJump.
                int highestLevel = System.Math.Min(maxPlatform, platformLevel + System.Math.Max(minJump, maxJump - 1));
                bool noValidLevel = highestLevel < lowestLevel || (lowestLevel == highestLevel && lowestLevel == platformLevel);
                while (tempPlatform < 0 || tempPlatform > maxPlatform || tempPlatform == platformLevel)
                {
                    if (platformLevel + minJump >= maxPlatform || noValidLevel) throw new InvalidOperationException(string.Format("Unable to generate Platforms - max reached: platformLevel: {0}, nbPlatform {1} maxPlatform {2} minJump {3} maxJump {4} randomSeed {5} ", platformLevel,nbPlatform,maxPlatform,minJump,maxJump,randomSeed));
                    tempPlatform = platformLevel + random.Next(minJump, maxJump);
                }
                CreateOnePlatform(tempPlatform);
                platformLevel = tempPlatform;
            }

            // With nbPlatform 0 the list is empty and this index throws.
            platforms[platforms.Count - 1].flag = true;
        }

        Platform CreateOnePlatform(int number)
        {
            Platform platform = factory.Create();

            platform.transform.SetParent(platformContainer);
            platform.number = number;
            platform.name += platform.number.ToString(); 

            // X starts at one step and grows by one step per platform; z grows 0.05 per level.
            platform.transform.position = new Vector3((platforms.Count + 1) * platformDistanceXPerUnit, GetPlatformY(number), 0.05f * platform.number);


           // Range(2, 4) yields 2 or 3, so the tilt of -15 to 14 degrees, and independently the
           // scale jitter of up to 0.1, hit the platforms whose index divides by the rolled value.
           if (platforms.Count % UnityEngine.Random.Range(2, 4) == 0)
                platform.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-15, 15));

            if (platforms.Count % UnityEngine.Random.Range(2, 4) == 0)
            {
                Vector3 scale = platform.transform.localScale;
                scale.x += UnityEngine.Random.Range(-.1f, .1f);
                scale.y += UnityEngine.Random.Range(-.1f, .1f);
                platform.transform.localScale = scale;
            }

            platforms.Add(platform);

            return platform;
        }

        public float GetPlatformY(int number)
        {
            // Level 0 sits at y -5; with 1/3 per unit, level 3 is at -4.
            return -5 + platformDistanceYPerUnit * number;
        }

        public void OnReset()
        {
            Debug.Log("Pourquoi reset est appelé ici?"); 
        }

        void ClearPlatforms()
        {
            foreach (Platform platform in platforms)
            {
                Destroy(platform.gameObject);
            }
            platforms.Clear();
        }
    }
}
