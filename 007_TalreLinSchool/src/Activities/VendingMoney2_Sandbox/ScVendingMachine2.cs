/*
 * Sets up a vending-machine sandbox from its config. ComputeConfig adjusts one output's prices and
 * gives the machine the coin valuable. It then has ConfiurePipe parse the coin and bank-note value
 * lists, and ConfiurePipe_LL fills each pipe group with one pipe per value before the groups get
 * their maximum.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.VendingMoney2_Sandbox{
    public class ScVendingMachine2 : ActivitySandboxController<TalreLin.School.Activities.VendingMoney_Sandbox.VendingMoneySandboxConfig>
    {
        [SerializeField]
        private MultiPipeBase m_PipePiece;

        [SerializeField]
        private MultiPipeBase m_PipeBillet;

        [SerializeField]
        private PipeVlb m_PipeCoins;

        [Inject]
        private ValueableBk m_VlbBK;

        public VendingMachine m_VM;

        public VendingOutput2 m_VendingOutput;

        public override void ComputeConfig(TalreLin.School.Activities.VendingMoney_Sandbox.VendingMoneySandboxConfig config)
        {
            base.ComputeConfig(config);
            // The thresholds match the config defaults of 1 and 0, so an unchanged config leaves
            // prices alone. When both apply, MultiplyPrices runs before AddToPrices.
            if (m_VendingOutput != null && config.PriceMultiplicator >= 2)
            {
				m_VendingOutput.MultiplyPrices(config.PriceMultiplicator);
            }

            if (m_VendingOutput != null && config.PriceAddition >= 1)
            {
				m_VendingOutput.AddToPrices(config.PriceAddition);
            }

			// If the "CoinsDragable" entry is not a ValuableCoins, the as cast gives null and
			// coins.gameObject throws.
			var coins = m_VlbBK.GetVlb("CoinsDragable") as ValuableCoins;
			m_VM.SetMoney(coins);
			this.ConfiurePipe(coins.gameObject, config);
            m_PipePiece.SetMaxValue(config.ValueMax);
            m_PipeBillet.SetMaxValue(config.ValueMax);
        }

        private void ConfiurePipe(GameObject _VlbPrefab, TalreLin.School.Activities.VendingMoney_Sandbox.VendingMoneySandboxConfig _conf)
        {
            List<int> lCoins = new List<int>();
            List<int> lBills = new List<int>();

            if (!string.IsNullOrEmpty(_conf.LCoins))
            {
                // Each space-separated token goes through int.Parse, so "1 2 5" gives 1, 2 and 5.
                // Null or empty text leaves the list empty.
                lCoins = _conf.LCoins.Split(int.Parse, ' ');
            }

            if (!string.IsNullOrEmpty(_conf.LBankNotes))
            {
                lBills = _conf.LBankNotes.Split(int.Parse, ' ');
            }

            // Both groups are built from the same m_PipeCoins prefab and differ only in their
            // values.
            this.ConfiurePipe_LL(ref m_PipePiece, m_PipeCoins, _VlbPrefab, lCoins);
            this.ConfiurePipe_LL(ref m_PipeBillet, m_PipeCoins, _VlbPrefab, lBills);
        }

        private void ConfiurePipe_LL(ref MultiPipeBase _mPipe, PipeVlb _pipePrefab, GameObject _VlbPrefab, List<int> _lVal)
        {
            _mPipe.gameObject.SetActive(true);
            _mPipe.ClearPipes();
            for (int i = 0; i < _lVal.Count; i++)
            {
                var pipe = instantiator.InstantiatePrefabForComponent<PipeVlb>(_pipePrefab);
                pipe.SetForceValue(_lVal[i]);
                pipe.m_OutPutPrefab = _VlbPrefab;
                _mPipe.AddPipe(pipe);
            }
            // Only the first pipe is switched on here, and a group with no values is hidden again.
            if (_mPipe.PipeList.Count > 0)
            {
                _mPipe.PipeList[0].gameObject.SetActive(true);
            }
            else
            {
                _mPipe.gameObject.SetActive(false);
            }
        }
    }
}
