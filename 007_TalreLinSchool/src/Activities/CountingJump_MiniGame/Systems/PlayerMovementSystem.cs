/*
 * Moves players between numbered platforms in response to each player's numberChoice. Every frame,
 * UpdateMovement reads and then clears the choice. It starts a jump coroutine to the platform
 * numbered number + numberChoice or, when no platform has that number, a falling coroutine. In the
 * editor, number keys set choices for testing. Two maps record whether each player is mid-move and
 * which coroutine moves it; the players model's add and remove events fill and clear them. Pausing
 * disables the component, so Update stops polling.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Utilities;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class PlayerMovementSystem : EntitySystem, IResumable
    {
        /// <summary>
        /// A player must be entered here by OnPlayerAdded before IsPlayerMoving is asked about it,
        /// because that lookup indexes the map directly.
        /// </summary>
        private readonly Dictionary<Player, bool> playerMovingMap = new Dictionary<Player, bool>();
        private readonly Dictionary<Player, Coroutine> playerCoroutineMap = new Dictionary<Player, Coroutine>();

        [Enject]
        private EntityModel<Player> players;

        [Enject]
        private EntityModel<Platform> platforms;

        public override void Start()
        {
            base.Start();
            players.OnEntityAdded += OnPlayerAdded;
            players.OnEntityRemoved += OnPlayerRemoved;
        }

        public void Update()
        {
            if (Application.isEditor)
                UpdateDebugMovement();

            UpdateMovement();
        }

        private void UpdateDebugMovement()
        {
            int i = 1;
            foreach (Player player in players)
            {
                // With n players, keys 1..n set a choice that lands exactly on the next higher
                // platform, and keys n+1..2n aim one short of it. For example, with two players
                // the first player answers to keys 1 and 3; standing on 4 with 7 next, key 1 gives
                // choice 3 and key 3 gives 2.
                if (Input.GetKeyUp(i.ToString()))
                {
                    Platform platform = GetGreaterNext(player.number);
                    if (platform)
                        player.numberChoice = platform.number - player.number;
                }

                if (Input.GetKeyUp((i + players.Count).ToString()))
                {
                    Platform platform = GetGreaterNext(player.number);
                    if (platform)
                        player.numberChoice = platform.number - 1 - player.number;
                }
                i++;
            }
        }

        private void UpdateMovement()
        {
            foreach (Player player in players)
            {
                // A zero choice means nothing is pending; players already falling or dead are
                // skipped.
                if (player.numberChoice != 0 && !player.suicide && !player.dead)
                {
                    Platform platform = platforms.Find(p => p.number == player.number + player.numberChoice);
                    if (platform)
                    {
                        // A choice made while the target is hidden or the player is still moving
                        // is dropped, because numberChoice is cleared below in every branch.
                        if (platform.IsVisible() && !IsPlayerMoving(player))
                            StartMovement(player, platform);
                    }
                    else if (!IsPlayerMoving(player))
                    {
                        // No platform carries the chosen number, so the player falls.
                        StartSuicide(player);
                    }
                    player.numberChoice = 0;
                }
            }
        }

        private void OnPlayerAdded(Player entity)
        {
            playerMovingMap[entity] = false;
        }

        private void OnPlayerRemoved(Player entity)
        {
            playerMovingMap.Remove(entity);
            if (playerCoroutineMap.ContainsKey(entity))
                StopCoroutine(playerCoroutineMap[entity]);
        }

        public bool IsPlayerMoving(Player player)
        {
            return playerMovingMap[player];
        }

        private void StartMovement(Player player, Platform platform)
        {
            // The coroutine is kept so OnPlayerRemoved can stop it.
            playerCoroutineMap[player] = StartCoroutine(Move(player, platform));
            SoundMgr.PlaySoundOnCam("Sound/" + (player.id == 1 ? "boing29" : "doing"), 0.4f, false);
        }

        private IEnumerator Move(Player player, Platform platform)
        {
            Vector3 origin = player.transform.localPosition;
            Vector3 target = player.transform.parent.InverseTransformPoint(platform.Pivot.transform.position);

            // The count of players already on the target is taken before this player's number
            // changes, and the landing point shifts 0.5 right per occupant so they do not overlap.
            // The z offset by id layers players front to back.
            int count = players.FindAll(p => p.number == platform.number).Count;
            target.x += 0.5f * count;

            target.z -= player.id * 0.1f;

            // The number changes at take-off, but numberOver follows only on landing, so
            // ScoreSystem scores the new number once the tween ends.
            player.number = platform.number;
            float distance = Vector3.Distance(origin, target);
            // The duration is 0.03 seconds per unit of distance, so a 10-unit jump takes 0.3
            // seconds; the jump animation gets 75% of that.
            float duration = distance * 0.03f;
            playerMovingMap[player] = true;
            player.StartJump(duration * 0.75f);
            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
                this.GetSystem<MusicSystem>().Happy();

            yield return new WaitUntil(() => player.IsJumpReady);

            // The position tween starts only after the player reports its jump is ready.
            yield return StartCoroutine(AnimationUtils.Move(player.transform, origin, target, duration, Ease.Linear, Ease.OutCubic, false));

            player.numberOver = player.number;
            playerMovingMap[player] = false;

        }

        private void StartSuicide(Player player)
        {
            player.suicide = true;
            playerCoroutineMap[player] = StartCoroutine(Suicide(player));
            SoundMgr.PlaySoundOnCam("Sound/" + (player.id == 1 ? "boing29" : "doing"), 0.4f, false);
        }

        private IEnumerator Suicide(Player player)
        {
            Vector3 origin = player.transform.localPosition;
            // The target takes its x from the nearest platform numbered above the missing one and
            // its height from the platform generator for the chosen number, so the player drops
            // into the gap.
            Vector3 target = GetGreaterNext(player.number + player.numberChoice).transform.position;
            target.y = this.GetSystem<PlatformGenerationSystem>().GetPlatformY(player.number + player.numberChoice);
            target.z -= player.id * 0.1f;
            target = player.transform.parent.InverseTransformPoint(target);

            // A number of -1 now differs from numberOver, which keeps its last value, so
            // ScoreSystem stops updating this player's score.
            player.number = -1;

            float distance = Vector3.Distance(origin, target);

            playerMovingMap[player] = true;
            yield return StartCoroutine(AnimationUtils.Move(player.transform, origin, target, distance * 0.05f, Ease.Linear, Ease.None, false));

            player.LookDown(1f);
            yield return new WaitForSeconds(1.3f);

            // On the second leg the player drops straight down to one unit below the bottom edge
            // of the orthographic camera view, keeping its current local x.
            origin = player.transform.localPosition;
            target = Camera.main.transform.position;
            target.y -= Camera.main.orthographicSize + 1.0f;
            target = player.transform.parent.InverseTransformPoint(target);
            target.x = player.transform.localPosition.x;
            distance = Vector3.Distance(origin, target);
            this.GetSystem<MusicSystem>().Fear2();
            yield return StartCoroutine(AnimationUtils.Move(player.transform, origin, target, distance * 0.02f, Ease.Linear, Ease.Linear, false));

            yield return new WaitForEndOfFrame();
            // Only the moving flag is cleared; suicide stays true, so UpdateMovement keeps
            // ignoring this player.
            playerMovingMap[player] = false;
        }

        /// <summary>
        /// Returns the platform with the smallest number strictly greater than platformNumber, or
        /// null when there is none. For example, numbers 3, 5 and 8 with input 5 give 8.
        /// </summary>
        private Platform GetGreaterNext(int platformNumber)
        {
            int num = int.MaxValue;
            Platform p = null;
            foreach (Platform platform in platforms)
            {
                if (platform.number > platformNumber && num > platform.number)
                {
                    num = platform.number;
                    p = platform;
                }
            }
            return p;
        }

        public void OnPause()
        {
            enabled = false;
        }

        public void OnResume()
        {
            enabled = true;
        }
    }
}
