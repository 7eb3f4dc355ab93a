/*
 * Defines a falling piece built from NTBlock cells on an NTGrid, where each cell holds the owning
 * piece's ID number and 0 marks a cleared cell. Row index i grows downward, so a fall is a move of
 * (1, 0), and j is the column. Each frame UpdateMovement advances the blocks, drops the whole
 * piece one row once every block has reached its target, and calls DoImpact when a moving piece
 * can no longer fall. Sideways orders and line destruction change block targets and grid cells
 * through the same methods, and subclasses reshape the piece or override the fall and impact
 * steps.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBarreBase
    {
        protected NTGrid m_Grid;
        protected int m_IDNumber;
        /// <summary>
        /// Blocks owned by this piece; dead blocks stay here until UpdateMovement removes them.
        /// </summary>
        protected List<NTBlock> m_LBlock = new List<NTBlock>();

        /// <summary>
        /// Normal fall speed; m_SpeedMax replaces it while ReceiveOrderGoFast(true) is in effect.
        /// </summary>
        private float m_Speed = 2.0f;
        private float m_SpeedMax = 20.0f;
        private bool m_FallFast = false;
        /// <summary>
        /// Set by DoImpact and never reset in this class; once set, sideways orders are ignored.
        /// </summary>
        private bool m_HasDoneImpact = false;


        /// <summary>
        /// Shared by every piece and starting at 1, so IDs count 1, 2, 3… and never equal the 0
        /// written into cleared cells.
        /// </summary>
        protected static int count = 1;

        /// <summary>
        /// Lays nb blocks in row i at columns j to j+nb-1; for example, (0, 4, 3) gives cells
        /// (0,4), (0,5) and (0,6). The grid is not written here.
        /// </summary>
        public NTBarreBase(int i, int j, int nb, GameObject _Model, NTGrid _Grid, Color _col, IInstantiator instantiator)
        {
            for(int c = 0; c <nb; c++)
            {
                NTBlock b = new NTBlock(i, j+c, _Model, _col, _Grid, instantiator);
                m_LBlock.Add(b);
            }
            m_Grid = _Grid;
            m_IDNumber = count++;           
        }

        /// <summary>
        /// Movement is sampled before the blocks update, so the fall step knows whether the piece
        /// moved this frame. Impact then fires only on the frame motion stops against an obstacle,
        /// and not again on later frames while the piece rests.
        /// </summary>
        public virtual void UpdateMovement()
        {
            float _speed = m_Speed;
            if(m_FallFast == true)
            {
                _speed = m_SpeedMax;
            }

            bool ItsMoving = IsMoving();                // Test if all block were moving last update
            for (int i = 0; i < m_LBlock.Count; i++)
            {
                m_LBlock[i].Update(_speed, _speed * 3.0f);
            }

            DoPossibleFallAndImpact(ItsMoving);         // Detect a possible falling. If block won't move at the next start, it's relevant to apply the impact.

            // The break stops the loop after the first removal, so each call removes at most one
            // dead block and leaves the rest for later calls.
            for (int i = 0; i < m_LBlock.Count; i++) // Remove dead unit
            {
                if (m_LBlock[i].m_State == NTBlock.State.Dead)
                {
                    m_LBlock[i].DestroyGameObject();
                    m_LBlock.RemoveAt(i);
                    break;
                }
            }                        
        }

        public virtual bool HasDoneImpact()
        {
            return m_HasDoneImpact;
        }

        public virtual bool IsMoving()
        {
            for (int i = 0; i < m_LBlock.Count; i++)
            {
                if (m_LBlock[i].IsMoving())
                    return true;
            }
            return false;
        }
       
        /// <summary>
        /// Acts only once every block has reached its target. It then moves the whole piece one row
        /// down if that is possible, and otherwise signals impact only if the piece was moving.
        /// </summary>
        protected virtual void DoPossibleFallAndImpact(bool WasMoving)
        {
            // Falling
            if (IsMoving() == false)
            {
                if (IsPossibleMovement(1, 0))
                {
                    SetDeltaTarget(1, 0);
                }
                else
                {
                    if (WasMoving) // Test if impact
                    {
                        DoImpact();
                    }
                }
            }
        }

        /// <summary>
        /// Only blocks in the Normal state are tested, so a piece with no such blocks reports any
        /// move as possible.
        /// </summary>
        public virtual bool IsPossibleMovement(int di, int dj)
        {
            for (int i = 0; i < m_LBlock.Count; i++)
            {
                if (m_LBlock[i].m_State == NTBlock.State.Normal)
                {
                    int targeti = m_LBlock[i].GetTargetI() + di;
                    int targetj = m_LBlock[i].GetTargetJ() + dj;
                    if (m_Grid.IsPositionPossible(targeti, targetj, m_IDNumber) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Cells are cleared in one pass and written in a second. In a vertical piece moving down,
        /// the top block's new cell is the old cell of the block below, and a single pass would
        /// erase that mark when the lower block cleared its old cell.
        /// </summary>
        public virtual void SetDeltaTarget(int di, int dj)
        {
            // Remove other on grid
            for (int i = 0; i < m_LBlock.Count; i++)
            {
                if (m_LBlock[i].m_State == NTBlock.State.Normal)
                {
                    int targeti = m_LBlock[i].GetTargetI();
                    int targetj = m_LBlock[i].GetTargetJ();
                    m_Grid.WritePosition(targeti, targetj, 0);
                }
            }

            // Set new value
            for (int i = 0; i < m_LBlock.Count; i++)
            {
                if (m_LBlock[i].m_State == NTBlock.State.Normal)
                {
                    m_LBlock[i].SetDeltaTarget(di, dj);

                    int targeti = m_LBlock[i].GetTargetI();
                    int targetj = m_LBlock[i].GetTargetJ();
                    m_Grid.WritePosition(targeti, targetj, m_IDNumber);
                }
            }
        }

        public virtual void ReceiveOrderGoSideway(int direction)
        {           
            // direction is a column offset, such as -1 or 1.
            if (m_HasDoneImpact || IsPossibleMovement(0, direction) == false)
            {                
                return;
            }

            SetDeltaTarget(0, direction);     
        }

        /// <summary>
        /// The base piece ignores rotation; NTBarreExpand overrides this.
        /// </summary>
        public virtual void ReceiveOrderRotate()
        {
           
        }

        public virtual void ReceiveOrderGoFast(bool _b)
        {
            m_FallFast = _b;
        }

        /// <summary>
        /// Clears the grid cell of each block whose target is in row i and marks it to die; it
        /// leaves the list when UpdateMovement removes it.
        /// </summary>
        public virtual void DestroyLine(int i)
        {
            for (int k = m_LBlock.Count-1; k >= 0; k--) // on inverse pour les supprimer en sécurité
            {
                if (m_LBlock[k].m_State == NTBlock.State.Normal && m_LBlock[k].GetTargetI() == i)
                {
                    int j = m_LBlock[k].GetTargetJ();
                    m_Grid.WritePosition(i, j, 0);
                    m_LBlock[k].Die();
                }
            }
        }

        /// <summary>
        /// Marks every block to die without writing the grid; ClearGrid erases this piece's cells.
        /// </summary>
        public virtual void ClearAll()
        {
            for (int m = m_LBlock.Count - 1; m >= 0; m--) // on inverse pour les supprimer en sécurité
            {
                m_LBlock[m].Die();
            }
        }

        /// <summary>
        /// Becomes true only after UpdateMovement has removed every block, which takes at least one
        /// call per block.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return (m_LBlock.Count == 0);
        }

        public virtual void ClearGrid()
        {
            m_Grid.ClearNumber(m_IDNumber);
        }

        /// <summary>
        /// Erases every cell holding this ID, then writes one cell per Normal block at its target
        /// after ResetTarget, so the grid matches where the blocks settled.
        /// </summary>
        public virtual void DoImpact()
        {
            m_HasDoneImpact = true;
            ClearGrid();
            for (int i = 0; i < m_LBlock.Count; i++) // Update tempo coordonne and remplace on the grid
            {
                if (m_LBlock[i].m_State == NTBlock.State.Normal)
                {
                    m_LBlock[i].ResetTarget();
                    int ii = m_LBlock[i].GetTargetI();
                    int jj = m_LBlock[i].GetTargetJ();
                    m_Grid.WritePosition(ii, jj, m_IDNumber); // remplace correctement
                }
            }
        }

    }
}
