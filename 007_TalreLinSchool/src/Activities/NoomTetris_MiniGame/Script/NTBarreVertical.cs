/*
 * Builds a column piece, with the base making the top block at (i, j) and this class adding nb-1
 * blocks in rows i+1 to i+nb-1 below it. After the whole-piece fall step, each Normal block that
 * has stopped moving is checked on its own and moved one row down if the grid allows. Because of
 * this, blocks can separate: when a middle block is destroyed, a block above it can drop into the
 * freed cell even when the whole piece cannot move. A Debug.Log line reports a stopped block that
 * is more than 1.2 from its target.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBarreVertical : NTBarreBase
    {
        public NTBarreVertical(int i, int j, int nb, GameObject _Model, NTGrid _Grid, Color _col, IInstantiator instantiator)
            : base(i,j,1, _Model, _Grid, _col, instantiator)
        {
            for(int c = 1; c <nb; c++)
            {
                // Added blocks take NTColor.GetColorNoom(nb), while the top block keeps _col.
                NTBlock b = new NTBlock(i+c, j, _Model, NTColor.GetColorNoom(nb), _Grid, instantiator);
                m_LBlock.Add(b);
            }
        }

        protected override void DoPossibleFallAndImpact(bool WasMoving)
        {
            base.DoPossibleFallAndImpact(WasMoving);

            // Bizare mais il faut checker quand même les block qui ne sont PAS en
            // mouvement mais dont le TARGET l'est
            // dont les blocks bloqués qui affiche un target en retard sur les autres
            if (IsMoving() == false)
            {
                for (int i = 0; i < m_LBlock.Count; i++)
                {
                    if (m_LBlock[i].m_State == NTBlock.State.Normal && m_LBlock[i].IsMoving() == false)
                    {
                        if(m_LBlock[i].DistToTarget() > 1.2f)
                        {
                            Debug.Log("DistToTarget = " + m_LBlock[i].DistToTarget().ToString());
                        }
                        int targeti = m_LBlock[i].GetTargetI() + 1;
                        int targetj = m_LBlock[i].GetTargetJ();
                        // Here -1 is passed as the ID, rather than this piece's own ID as in the
                        // base check.
                        if (m_Grid.IsPositionPossible(targeti, targetj, -1) == true)
                        {
                            // Remove 
                            int ii = m_LBlock[i].GetTargetI();
                            m_Grid.WritePosition(ii, targetj, 0);

                            // Set
                            m_LBlock[i].SetDeltaTarget(1, 0);
                            m_Grid.WritePosition(targeti, targetj, m_IDNumber);
                        }
                    }
                }
            }
        }
    }
}
