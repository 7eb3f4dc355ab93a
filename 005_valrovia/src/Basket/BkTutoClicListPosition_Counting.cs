/*
 * Requires at least two queued targets before the parent checks run; destroyed entries still count
 * here, because the parent prunes them only afterwards.
 */
using System;
using UnityEngine;
using VALROVIA.Basket;
using VALROVIA.Tuto;

namespace VALROVIA.Basket {
    public class BkTutoClicListPosition_Counting : BkTutoClicListPosition {
        public override bool IsLaunchable() {
            if (m_TargetToClic.Count < 2) return false;

            if (!base.IsLaunchable()) return false;

            return true;
        }
    }
}
