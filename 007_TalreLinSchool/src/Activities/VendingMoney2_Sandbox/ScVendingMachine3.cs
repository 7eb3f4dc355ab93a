/*
 * Configures a vending sandbox that has a VendingMachine2 and two price outputs adjusted by the
 * same config values. ComputeConfig adjusts prices and hands the coin valuable to the machine. It
 * then rebuilds the coin and bank-note pipe groups and finally sets their maximum value.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.VendingMoney_Sandbox;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.VendingMoney2_Sandbox{
    public class ScVendingMachine3 : ActivitySandboxController<VendingMoneySandboxConfig>
    {
        [SerializeField]
        private MultiPipeBase m_PipePiece;

        [SerializeField]
        private MultiPipeBase m_PipeBillet;

        [SerializeField]
        private PipeVlb m_PipeCoins;

        [Inject]
        private ValueableBk m_VlbBK;

        public VendingMachine2 m_VM;

        public VendingOutput2 m_VendingOutput;
        public VendingOutput2 m_VendingOutput2;

        public override void ComputeConfig(VendingMoneySandboxConfig config)
        {
            base.ComputeConfig(config);
            // Each output is null-checked separately, so either can stay unassigned. A multiplier
            // of 1 or an addition of 0 skips the call, and with both set each output is multiplied
            // before the addition.
            if (m_VendingOutput != null && config.PriceMultiplicator >= 2)
            {
				m_VendingOutput.MultiplyPrices(config.PriceMultiplicator);
            }

            if (m_VendingOutput != null && config.PriceAddition >= 1)
            {
				m_VendingOutput.AddToPrices(config.PriceAddition);
            }

            if (m_VendingOutput2 != null && config.PriceMultiplicator >= 2)
            {
                m_VendingOutput2.MultiplyPrices(config.PriceMultiplicator);
            }

            if (m_VendingOutput2 != null && config.PriceAddition >= 1)
            {
                m_VendingOutput2.AddToPrices(config.PriceAddition);
            }

			// The looked-up valuable serves two roles: it is the machine's money, and its
			// GameObject is the prefab every pipe emits.
			var coins = m_VlbBK.GetVlb("CoinsDragable") as ValuableCoins;
			m_VM.SetMoney(coins);
            ConfiurePipe(coins.gameObject, config);
            m_PipePiece.SetMaxValue(config.ValueMax);
            m_PipeBillet.SetMaxValue(config.ValueMax);
        }

        private void ConfiurePipe(GameObject _VlbPrefab, VendingMoneySandboxConfig _conf)
        {
            List<int> lCoins = new List<int>();
            List<int> lBills = new List<int>();

            // Config lists are space-separated integers such as "10 20 50". A missing list yields
            // an empty one, which hides its group.
            if (!string.IsNullOrEmpty(_conf.LCoins))
            {
                lCoins = _conf.LCoins.Split(int.Parse, ' ');
            }

            if (!string.IsNullOrEmpty(_conf.LBankNotes))
            {
                lBills = _conf.LBankNotes.Split(int.Parse, ' ');
            }

            ConfiurePipe_LL(ref m_PipePiece, m_PipeCoins, _VlbPrefab, lCoins);
            ConfiurePipe_LL(ref m_PipeBillet, m_PipeCoins, _VlbPrefab, lBills);
        }

        private void ConfiurePipe_LL(ref MultiPipeBase _mPipe, PipeVlb _pipePrefab, GameObject _VlbPrefab, List<int> _lVal)
        {
            // Reactivating before the rebuild lets a group hidden by an earlier empty list
            // reappear once it has values.
            _mPipe.gameObject.SetActive(true);
            _mPipe.ClearPipes();
            // Each value gets its own pipe through the inherited instantiator, with that value
            // forced and the coin GameObject as output.
            for (int i = 0; i < _lVal.Count; i++)
            {
                var pipe = instantiator.InstantiatePrefabForComponent<PipeVlb>(_pipePrefab);
                pipe.SetForceValue(_lVal[i]);
                pipe.m_OutPutPrefab = _VlbPrefab;
                _mPipe.AddPipe(pipe);
            }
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
