/*
 * Holds the live dice and decides what a scene press does to them. diceStatus picks the meaning of
 * a touch: in Roll mode the touched die rolls alone while the others are frozen, and in Edit mode
 * it is removed. While targetRollingDice is set, RollDices and touches on other dice are ignored.
 * FixedUpdate clears targetRollingDice and unfreezes everything once that die reports its roll
 * finished.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace VALROVIA.Dice
{
    public class DiceMain : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Only dice spawned through AddDice are here; mode changes, freezing and full rolls go
        /// over this list.
        /// </summary>
        private List<Dice> diceList = new List<Dice>();

        [SerializeField]
        private int maxDiceCount = 8;

        [SerializeField]
        private DiceUI diceUI;

        [SerializeField]
        private WallScaler scaler;

        /// <summary>
        /// Set only by RollADice and cleared by UnfreezeAllDices; acts as the lock that blocks
        /// other commands.
        /// </summary>
        private Dice targetRollingDice;
        private DiceStatus diceStatus;
        #endregion

        #region Unity Methods
        private void Awake()
        {
            // Changes gravity for every rigidbody in the scene, about 3.6 times Unity's default of
            // -9.81.
            Physics.gravity = new Vector3(0, -35, 0);
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// 주사위의 상태를 변경함
        /// </summary>
        /// <param name="status"> 변경할 다이스 상태 </param>
        public void ChangeDiceMode(DiceStatus status)
        {
            // Skipping a repeat keeps the dice from being told the same status again.
            if (diceStatus == status)
                return;

            diceStatus = status;

            foreach (var dice in diceList)
            {
                dice.SetDiceStatus(status);
            }
        }

        /// <summary>
        /// 리스트에서 하나만 고르지 않고 전체 다이스를 굴려버림
        /// </summary>
        public void RollDices()
        {
            if (targetRollingDice != null) //굴러가는 도중에는 다른 명령 못하게 끊어버림
                return;

            // Turning the toggle off fires DiceUI's listener, which calls ChangeDiceMode back to
            // Roll.
            if (diceStatus == DiceStatus.Edit)
                diceUI.CloseRemoveDiceToggle();


            foreach (var dice in diceList)
            {
                dice.Roll(true);
            }
        }

        /// <summary>
        /// 터치된 Dice에 명령을 내림
        /// Dice의 상태에 따라 다른 명령을 내림
        /// </summary>
        public void TouchDice(Dice dice)
        {
            switch (diceStatus)
            {
                case DiceStatus.Roll:
                    RollADice(dice);
                    break;

                case DiceStatus.Edit:
                    RemoveADice(dice);
                    break;
            }
        }

        /// <summary>
        /// 하나의 주사위만 굴림
        /// 다른 주사위들은 얼려버림
        /// </summary>
        /// <param name="dice"></param>
        private void RollADice(Dice dice)
        {
            // Touching the die that is already rolling passes and rolls it again; any other die is
            // ignored until the roll finishes.
            if (targetRollingDice != null && dice != targetRollingDice) //굴러가는 도중에는 다른 명령 못하게 끊어버림
                return;

            targetRollingDice = dice;
            dice.Roll(false);

            // Evaluated lazily by the foreach below, so it reflects the list at that moment.
            var otherDices = diceList.Where(d => d != dice);

            foreach (var d in otherDices)
            {
                d.Freeze(true);
            }
        }

        private void RemoveADice(Dice dice)
        {
            if (diceList.Count < 1)
                return;

            // Removing the lone rolling die must release the lock, or targetRollingDice would keep
            // blocking all input.
            if (dice == targetRollingDice)
                UnfreezeAllDices();

            diceList.Remove(dice);
            dice.Destroy();
        }

        public void UnfreezeAllDices()
        {
            foreach (var d in diceList)
            {
                d.Freeze(false);
            }

            targetRollingDice = null;
        }

        private void FixedUpdate()
        {
            if (targetRollingDice == null)
                return;

            // Polled once per physics step until the die reports it has stopped.
            if (targetRollingDice.CheckRollFinished())
            {
                UnfreezeAllDices();
            }
        }

        /// <summary>
        /// 주사위 추가
        /// </summary>
        public void AddDice(Dice dicePrefab)
        {
            // With the default cap of 8, a ninth AddDice call does nothing.
            if (diceList.Count >= maxDiceCount)
                return;

            var dice = Instantiate(dicePrefab);

            // Keeps the die inside the walls: with spaceSize (5, y, 5) and scale (1, 1, 1), x and
            // z are drawn from -4 to 4, and the height is fixed at 1.
            Vector3 posRange = scaler.spaceSize - dice.transform.localScale;

            dice.transform.position = new Vector3
                (Random.Range(-posRange.x, posRange.x), //벽 범위 안에서
                 1,
                 Random.Range(-posRange.z, posRange.z));

            // Adding a die leaves Edit mode through the toggle listener.
            diceUI.CloseRemoveDiceToggle();

            // This roll is not stored in targetRollingDice, so it neither freezes nor locks the
            // other dice.
            dice.Roll(false);
            diceList.Add(dice);
        }
        #endregion
    }
}
