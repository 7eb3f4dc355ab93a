/*
 * Creates a number pad for each player, links each pad to its player, lays the pads out around the
 * camera view and stores a tapped number as that player's choice. Start subscribes to the player
 * model. An added player gets a pad from one of two factories, chosen by whether its jump range
 * goes below zero. A removed player has its pad unhooked and destroyed. Two dictionaries hold the
 * player–pad link in both directions and are always written and cleared together. Every add, and
 * every remove that leaves pads, reruns the layout, which handles one, two or three pads and does
 * nothing for other counts.
 */
using System.Collections.Generic;
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class NumericPadViewSystem : EntitySystem
    {
        [Inject]
        NumericPad.Factory numericPadFactory;
        [Inject]
        NumericPad.FactoryNegative numericPadFactoryNegative;

        [Enject(true)]
        EntityModel<Player> players;
        public Transform numericPadContainer;

        /// <summary>
        /// Height for the single-pad layout, rewritten by every added player: 1.25 above the view's
        /// bottom edge for a negative pad, 0.75 otherwise. The last added player therefore decides
        /// it.
        /// </summary>
        float positionYNumericPad;

        /// <summary>
        /// Player-to-pad and pad-to-player lookups. Both indexers throw KeyNotFoundException for an
        /// unknown key, so a pad must be registered before its click or its removal arrives.
        /// </summary>
        readonly Dictionary<Player, NumericPad> playerNumericPadMap = new Dictionary<Player, NumericPad>();
        readonly Dictionary<NumericPad, Player> numericPadPlayerMap = new Dictionary<NumericPad, Player>();

        public override void Start()
        {
            base.Start();
            players.OnEntityAdded += OnPlayerAdded;
            players.OnEntityRemoved += OnPlayerRemoved;
        }
        public void Update()
        {
        }

        void OnPlayerAdded(Player player)
        {
            NumericPad numericPad = null;
            bool hasNegativNumber = true; 

            // A negative minimum jump selects the negative-number pad and a 1.25 offset from the
            // view's bottom instead of 0.75. A camera at y 0 with orthographicSize 5 puts the pad
            // at y -3.75 rather than -4.25.
            if (player.GetMinJump() < 0)
            {
                numericPad = numericPadFactoryNegative.Create();
                positionYNumericPad = Camera.main.transform.position.y - Camera.main.orthographicSize + 1.25f;
            }
 
            else
            {
                numericPad = numericPadFactory.Create();
                hasNegativNumber = false;
                positionYNumericPad = Camera.main.transform.position.y - Camera.main.orthographicSize + 0.75f;
            }


            numericPad.SetValues(player.GetMinJump(), player.GetMaxJump(), hasNegativNumber);
            // Passing false keeps the pad's local layout values instead of preserving its world
            // position when it enters the container.
            numericPad.transform.SetParent(numericPadContainer, false);
            playerNumericPadMap[player] = numericPad;

            numericPadPlayerMap[numericPad] = player;
            numericPad.color = player.color;
            numericPad.onNumberClick += OnNumberClicked;
            // As the first sibling, the pad is drawn before, and so beneath, the container's
            // existing children.
            numericPad.GetComponent<RectTransform>().SetAsFirstSibling();

            RepositionNumericPads();
        }
        void OnPlayerRemoved(Player player)
        {
            // The lookup comes first because the pad is still needed after both map entries are
            // gone.
            NumericPad numericPad = GetNumericPad(player);

            playerNumericPadMap.Remove(player);
            numericPadPlayerMap.Remove(numericPad);

            numericPad.onNumberClick -= OnNumberClicked;

            // Unity's bool test is false for an already destroyed object, so a pad destroyed
            // elsewhere is not destroyed again.
            if (numericPad && numericPad.gameObject)
            {
                Object.Destroy(numericPad.gameObject);
            }

            // With no pads left, the layout is skipped.
            if (playerNumericPadMap.Count > 0)
            {
                RepositionNumericPads();
            }
        }

        void OnNumberClicked(NumericPad numericPad, int i)
        {
            Player player = GetPlayer(numericPad);
            // The tapped number is stored only while numberChoice differs from -1; a player
            // holding -1 ignores taps.
            if (player.numberChoice != -1)
            {
                player.numberChoice = i;
            }
        }

        void RepositionNumericPads()
        {
            // Size is 1024 times the aspect times 0.95, capped at 819.2, and a tenth of it is
            // split 85/15 between cell and gap. With aspect 16/9, about 1729 is capped to 819.2,
            // giving cells of 69.632 and spacing of 12.288. With aspect 0.5 the size is 486.4,
            // giving 41.344 and 7.296.
            float size = Mathf.Min(819.2f, 1024 * Camera.main.aspect * .95f);
            float cellSize = size / 10 * .85f;
            float spacing = size / 10 * .15f;

            // A lone pad is centred at the stored height as a row-constrained grid filled from the
            // lower left.
            if (players.Count == 1)
            {
                Component numericPad = GetNumericPad(players[0]);
                numericPad.transform.SetX(0);
                numericPad.transform.SetY(positionYNumericPad);

                GridLayoutGroup gridLayoutGroup = numericPad.GetComponent<GridLayoutGroup>();
                gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                gridLayoutGroup.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup.startCorner = GridLayoutGroup.Corner.LowerLeft;
            }
            else if (players.Count == 2)
            {
                Component numericPad0 = GetNumericPad(players[0]);
                numericPad0.transform.SetX(-Camera.main.orthographicSize * Camera.main.aspect + 0.75f);
                numericPad0.transform.SetY(Camera.main.transform.position.y - 0.75f);

                GridLayoutGroup gridLayoutGroup0 = numericPad0.GetComponent<GridLayoutGroup>();
                gridLayoutGroup0.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayoutGroup0.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup0.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup0.startCorner = GridLayoutGroup.Corner.LowerLeft;

                Component numericPad1 = GetNumericPad(players[1]);
                numericPad1.transform.SetX(Camera.main.orthographicSize * Camera.main.aspect - 0.75f);
                numericPad1.transform.SetY(Camera.main.transform.position.y - 0.75f);

                GridLayoutGroup gridLayoutGroup1 = numericPad1.GetComponent<GridLayoutGroup>();
                gridLayoutGroup1.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayoutGroup1.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup1.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup1.startCorner = GridLayoutGroup.Corner.LowerLeft;
            }
            else if (players.Count == 3)
            {
                Component numericPad0 = GetNumericPad(players[0]);
                numericPad0.transform.SetX(-Camera.main.orthographicSize * Camera.main.aspect + 0.75f);
                numericPad0.transform.SetY(Camera.main.transform.position.y - 0.75f);

                GridLayoutGroup gridLayoutGroup0 = numericPad0.GetComponent<GridLayoutGroup>();
                gridLayoutGroup0.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayoutGroup0.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup0.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup0.startCorner = GridLayoutGroup.Corner.LowerLeft;

                Component numericPad1 = GetNumericPad(players[2]);
                numericPad1.transform.SetX(Camera.main.orthographicSize * Camera.main.aspect - 0.75f);
                numericPad1.transform.SetY(Camera.main.transform.position.y - 0.75f);

                GridLayoutGroup gridLayoutGroup1 = numericPad1.GetComponent<GridLayoutGroup>();
                gridLayoutGroup1.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayoutGroup1.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup1.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup1.startCorner = GridLayoutGroup.Corner.LowerLeft;

                Component numericPad2 = GetNumericPad(players[1]);
                numericPad2.transform.SetX(0);
                numericPad2.transform.SetY(Camera.main.transform.position.y - Camera.main.orthographicSize + 0.75f);

                GridLayoutGroup gridLayoutGroup2 = numericPad2.GetComponent<GridLayoutGroup>();
                gridLayoutGroup2.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                gridLayoutGroup2.cellSize = new Vector2(cellSize, cellSize);
                gridLayoutGroup2.spacing = new Vector2(spacing, spacing);
                gridLayoutGroup2.startCorner = GridLayoutGroup.Corner.UpperLeft;
            }
        }

        Player GetPlayer(NumericPad numericPad)
        {
            return numericPadPlayerMap[numericPad];
        }
        NumericPad GetNumericPad(Player player)
        {
            return playerNumericPadMap[player];
        }
    }
}
