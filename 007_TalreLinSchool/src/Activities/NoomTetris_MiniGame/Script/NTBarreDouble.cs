/*
 * Builds a two-row piece: the base lays nb blocks in row i, then this adds nb more directly below
 * in row i+1, coloured by NTColor.GetColorNoom(nb) instead of _col.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBarreDouble : NTBarreBase
    {
        public NTBarreDouble(int i, int j, int nb, GameObject _Model, NTGrid _Grid, Color _col, IInstantiator instantiator)
            : base(i, j, nb, _Model, _Grid, _col, instantiator)
        {
            for (int c = 0; c < nb; c++)
            {
                NTBlock b = new NTBlock(i+1, j + c, _Model, NTColor.GetColorNoom(nb), _Grid, instantiator);
                m_LBlock.Add(b);
            }
        }
    }
}
