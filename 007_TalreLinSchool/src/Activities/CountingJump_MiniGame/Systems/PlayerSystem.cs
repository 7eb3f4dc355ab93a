/*
 * Creates, destroys and lays out player entities to match the player count requested by the Game
 * entity. Update polls the game each frame. When its count changes or newGame is set, ResetGame
 * adds or removes players and then, after two end-of-frame waits, resets every IResetable through
 * ResetSystem. A separate check repositions players whenever the model's size changes, and OnReset
 * resets each player and lays them out again.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class PlayerSystem : EntitySystem, IResetable
    {
        /// <summary>
        /// The counter is static, so ids keep climbing across instances; CreatePlayer takes it
        /// modulo 3.
        /// </summary>
        private static int nextId;

        [Enject]
        private EntityModel<Game> games;

        [Enject]
        private EntityModel<Player> players;

        [InjectAttribute]
        private Player.Factory playerFactory;

        [SerializeField]
        private List<Color> colors;

        [SerializeField]
        private List<string> colorTags;

        [SerializeField]
        private List<Transform> playerContainers;

        [SerializeField]
        private Transform playerContainer;

        private int playerCount;

        private int minJump = 1;

        private int maxJump = 10;

        private int gamePlayerCount;

        public void Update()
        {
            if (Application.isEditor && Input.GetKeyUp(KeyCode.P))
                CreatePlayer(1, 10);

            if (games.entity)
            {
                // Comparing against the last count handled keeps a steady count from rebuilding
                // players every frame.
                if (games.entity.playerCount != gamePlayerCount || games.entity.newGame)
                {
                    gamePlayerCount = games.entity.playerCount;
                    ResetGame(gamePlayerCount, minJump, maxJump);
                }
            }

            // This compares against the model's actual size rather than the requested count, so
            // the layout refreshes once created or destroyed players enter or leave the model.
            if (playerCount != players.Count)
            {
                ResetPlayerPositions();
                playerCount = players.Count;
            }
        }

        private void CreatePlayer(int minJump, int maxJump)
        {
            Player player = playerFactory.Create();
            player.transform.SetParent(playerContainer);
            // Starting from 0, ids run 1, 2, 0, 1…; because the id indexes colors and colorTags,
            // both lists need at least three entries.
            player.id = ++nextId % 3;
            player.name = "Player" + player.id;
            player.color = colors[player.id];
            player.colorTag = colorTags[player.id];
            player.SetMinMaxJump(minJump, maxJump);
        }

        private void ResetGame(int playerCount, int minJump, int maxJump)
        {
            if (playerCount != players.Count)
            {
                if (players.Count > playerCount)
                {
                    List<Player> destroyPlayers = new List<Player>();
                    // Surplus players are taken from the end of the list, and nextId is
                    // decremented per removal so new players reuse the freed ids. For example,
                    // shrinking 3 players to 1 removes players[2] and players[1] and brings nextId
                    // from 3 to 1.
                    int index = players.Count - playerCount;
                    for (int i = 0, j = players.Count - 1; i < index; i++, j--)
                    {
                        destroyPlayers.Add(players[j]);
                        nextId -= 1;
                    }

                    // Destroy takes effect later in the frame, so the removed players stay in the
                    // model until then.
                    destroyPlayers.ForEach(p => Destroy(p.gameObject));
                }
                else if (players.Count < playerCount)
                {
                    int index = playerCount - players.Count;
                    for (int i = 0; i < index; i++)
                    {
                        CreatePlayer(minJump, maxJump);
                    }
                }
            }
            StartCoroutine(ResetDeferred());
        }

        public IEnumerator ResetDeferred()
        {
            // The two end-of-frame waits push the reset past the frame in which players were
            // created or destroyed.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            this.GetSystem<ResetSystem>().Reset();
        }

        public void ResetPlayerPositions()
        {
            // Only counts of 1 to 3 have layouts; any other count leaves positions unchanged. Each
            // further player sits 0.1 deeper in z.
            switch (players.Count)
            {
                case 1:
                    players.entity.transform.localPosition = new Vector3(0, 0, 0);
                    break;
                case 2:
                    players[0].transform.localPosition = new Vector3(-2.0f, 0, 0);
                    players[1].transform.localPosition = new Vector3(2.0f, 0, 0.1f);
                    break;
                case 3:
                    players[0].transform.localPosition = new Vector3(-2.5f, 0, 0);
                    players[1].transform.localPosition = new Vector3(0f, 0, 0.1f);
                    players[2].transform.localPosition = new Vector3(2.5f, 0, 0.2f);
                    break;
            }
        }

        public void OnReset()
        {
            players.ForEach(p => p.Reset());
            ResetPlayerPositions();
        }

        public void SetMinMaxJump(int min, int max)
        {
            minJump = min;
            maxJump = max;
        }

        public Player GetPlayer(int which)
        {
            return players[which];
        }
    }
}
