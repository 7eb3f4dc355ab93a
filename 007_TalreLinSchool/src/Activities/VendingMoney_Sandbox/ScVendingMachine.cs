/*
 * Configures the basic vending sandbox without any price changes. The coin valuable goes to the
 * machine and also serves as what the pipes emit. The config's coin and bank-note lists become
 * pipe groups, and both groups get ValueMax as their limit.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Core.Activities.Sandbox;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.VendingMoney_Sandbox
{
	
	public class ScVendingMachine : ActivitySandboxController<VendingMoneySandboxConfig>
	{
		[SerializeField]
		private PipeVlb m_PipeCoins;

		[SerializeField]
		private MultiPipeBase m_PipePiece;

		[SerializeField]
		private MultiPipeBase m_PipeBillet;

		[Inject]
		private ValueableBk m_VlbBK;

		public VendingMachine m_VM;

		public override void ComputeConfig(VendingMoneySandboxConfig config)
		{
			base.ComputeConfig(config);
			// The as cast needs a ValuableCoins under "CoinsDragable". Anything else leaves coins
			// null, and coins.gameObject then throws.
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

            // Tokens are split on spaces and parsed with int.Parse, so "5 10 20" yields 5, 10 and
            // 20. Null or empty text keeps the list empty.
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
            _mPipe.gameObject.SetActive(true);
            _mPipe.ClearPipes();
            for (int i = 0; i < _lVal.Count; i++)
            {
                var pipe = instantiator.InstantiatePrefabForComponent<PipeVlb>(_pipePrefab);
                pipe.SetForceValue(_lVal[i]);
                pipe.m_OutPutPrefab = _VlbPrefab;
                _mPipe.AddPipe(pipe);
            }
            // With at least one value, only the first pipe is switched on here. With none, the
            // group switched on at the start is turned off again.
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
