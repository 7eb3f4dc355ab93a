/*
 * Makes a single-block piece that shows a number and one arrow, and rotating it before landing
 * flips the arrow's side. On its first impact the piece spreads sideways, adding m_NbToExpand-1
 * blocks that slide from the landed cell toward the arrow. If any target cell is refused by the
 * grid, an explosion is timed instead, and ScNoomTetris is told to hold block creation until one
 * second after it. When that time passes in UpdateMovement, every block is hidden and marked dead,
 * ScNoomTetris.Inst.CreateBarreOne is called once per block, and the piece's grid cells are
 * cleared.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBarreExpand : NTBarreBase
    {
        private int m_NbToExpand;
        private bool m_OnRight;
        private bool m_HasBeenOpened;
        private GameObject m_Model;

        private bool m_MustExplode;
        private float m_TimeExplosion;

        private IInstantiator instantiator;

        /// <summary>
        /// The base gets nb = 1 and the expand model, so the piece starts as one block, while
        /// _Model is kept for the blocks added on impact.
        /// </summary>
        public NTBarreExpand(int i, int j, int nb, bool _OnRight, GameObject _Model, GameObject _ModelExpand, NTGrid _Grid, Color _col, IInstantiator instantiator)
            : base(i, j, 1, _ModelExpand, _Grid, _col, instantiator)
        {
            m_NbToExpand = nb;
            m_OnRight = _OnRight;
            m_HasBeenOpened = false;
            m_Model = _Model;
            m_MustExplode = false;
            m_LBlock[0].m_GameObject.transform.GetComponentInChildren<TextMesh>().text = m_NbToExpand.ToString();
            UpdateVisual();

            this.instantiator = instantiator;
        }

        public override void UpdateMovement()
        {
            base.UpdateMovement();
            // The explosion is checked after the base update each frame and fires on the first
            // frame whose Time.time passes m_TimeExplosion.
            if (m_MustExplode)
            {
                if (Time.time > m_TimeExplosion)
                {
                    m_MustExplode = false;
                    for(int i =0;i<m_LBlock.Count;i++)
                    {                       
                        m_LBlock[i].m_State = NTBlock.State.Dead;
                        m_LBlock[i].m_GameObject.transform.localScale = Vector3.zero;
                        // Called inside the loop, so a piece holding 4 blocks makes 4 calls.
                        ScNoomTetris.Inst.CreateBarreOne();
                    }
                    m_Grid.ClearNumber(m_IDNumber);
                }
            }
        }

        public override void DoImpact()
        {
            // The base runs first, so the grid already reflects the landed block. The
            // m_HasBeenOpened guard stops later impacts, after the piece falls again, from
            // spreading it a second time.
            base.DoImpact();
            if (m_HasBeenOpened)
            {              
                return;
            }

            m_HasBeenOpened = true;
           
            m_LBlock[0].m_GameObject.transform.GetComponentInChildren<TextMesh>().gameObject.SetActive(false);
            m_LBlock[0].m_GameObject.transform.Find("ArrowLeft").gameObject.SetActive(false);
            m_LBlock[0].m_GameObject.transform.Find("ArrowRight").gameObject.SetActive(false);

            m_MustExplode = false;

            // Each new block starts on the landed block's cell and targets i columns away; with 3
            // blocks to the right from column 4, the targets are columns 5 and 6.
            for (int i=1;i<m_NbToExpand;i++)
            {
                NTBlock b = new NTBlock(m_LBlock[0].GetTargetI(), m_LBlock[0].GetTargetJ(), m_Model, NTColor.GetColorNoom(m_NbToExpand), m_Grid, instantiator);
                int targeti = b.GetTargetI();
                int targetj = b.GetTargetJ() + i * (m_OnRight ? 1 : -1);

                m_LBlock.Add(b);
                if (m_Grid.IsPositionPossible(targeti, targetj, m_IDNumber))
                {
                    b.SetDeltaTarget(0, (i * (m_OnRight ? 1 : -1)));
                    m_Grid.WritePosition(b.GetTargetI(), b.GetTargetJ(), m_IDNumber);
                }
                else
                {                    
                    m_MustExplode = true;
                    m_TimeExplosion = Time.time + i*0.05f + 0.25f;
                }
            }
            if (m_MustExplode)
            {
                ScNoomTetris.Inst.BlockCreationUntil(m_TimeExplosion + 1.0f);
            }
            m_Grid.WritePosition(m_LBlock[0].GetTargetI(), m_LBlock[0].GetTargetJ(), m_IDNumber);                       
        }


        /// <summary>
        /// Has an effect only before the piece lands.
        /// </summary>
        public override void ReceiveOrderRotate()
        {
            if (m_HasBeenOpened == false)
            {
                m_OnRight = !m_OnRight;
                UpdateVisual();
            }
        }

        /// <summary>
        /// Expects the first block's object to have children named "ArrowLeft" and "ArrowRight";
        /// exactly one is shown, on the side given by m_OnRight.
        /// </summary>
        private void UpdateVisual()
        {
            if (m_OnRight == true)
            {
                m_LBlock[0].m_GameObject.transform.Find("ArrowLeft").gameObject.SetActive(false);
                m_LBlock[0].m_GameObject.transform.Find("ArrowRight").gameObject.SetActive(true);
            }
            else
            {
                m_LBlock[0].m_GameObject.transform.Find("ArrowLeft").gameObject.SetActive(true);
                m_LBlock[0].m_GameObject.transform.Find("ArrowRight").gameObject.SetActive(false);
            }            
        }
    }
}
