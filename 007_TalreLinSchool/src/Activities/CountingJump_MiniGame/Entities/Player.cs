using TalreLin.Entities;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Entities
{
    /// <summary>
    /// A jumper: the number of the platform it stands on (0 on the ground, -1 while falling), the jump chosen on its pad
    /// (0 = none) and the number of the platform it has landed on.
    /// </summary>
    public class Player : EntityProperty
    {
        public int id;
        public Color color;
        public string colorTag;
        public int number;
        public int numberOver;
        public int numberChoice;
        public bool flag;
        public bool suicide;
        public bool dead;

        private int minJump = 1;
        private int maxJump = 10;
        private float jumpStartTime = float.MaxValue;

        /// <summary>True from the frame after StartJump: the crouch before the leap.</summary>
        public bool IsJumpReady => Time.time > jumpStartTime;

        public void SetMinMaxJump(int min, int max)
        {
            minJump = min;
            maxJump = max;
        }

        public int GetMinJump()
        {
            return minJump;
        }

        public int GetMaxJump()
        {
            return maxJump;
        }

        /// <summary>Back on the ground, upright, with no choice pending.</summary>
        public void Reset()
        {
            number = 0;
            numberOver = 0;
            numberChoice = 0;
            flag = false;
            suicide = false;
            dead = false;
            jumpStartTime = float.MaxValue;
            transform.localRotation = Quaternion.identity;
        }

        public void StartJump(float duration)
        {
            jumpStartTime = Time.time;
        }

        /// <summary>The player tips forward to look down into the gap before it falls.</summary>
        public void LookDown(float duration)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, -30f);
        }

        public class Factory : PlaceholderFactory<Player> { }
    }
}
