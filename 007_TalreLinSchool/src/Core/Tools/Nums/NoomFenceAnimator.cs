/*
 * Works out where the fence marker sits for the current value: values fill a column of
 * noomFenceBase cells from the bottom up, then move to the next column.
 */
using TalreLin.School.NumberRecognitionBox;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums
{
    public class NoomFenceAnimator : NumsAnimator
    {

        private int noomFenceValue = 1;
        private int noomFenceBase = 10;

        protected override Vector3 PosFromValue()
        {
            // Gives the 1-based row inside the column, e.g. value 13, base 10 gives 12 % 10 + 1 =
            // 3; value 10 gives 10. Column is floor(12 / 10) = 1, and y = 3 - 0.5 = 2.5.
            int valueModuloBase = (this.GetIntValue() - 1) % this.noomFenceBase + 1;
            
            return new Vector3(Mathf.FloorToInt((this.GetIntValue() - 1) / (float)this.noomFenceBase), valueModuloBase - 0.5f, -0.01f);
        }

        protected override int GetIntValue()
        {
            return this.noomFenceValue;
        }

        public void UpdateValue(int value, int numberBase)
        {
            this.noomFenceValue = value;
            this.noomFenceBase = numberBase;
        }
    }
}
