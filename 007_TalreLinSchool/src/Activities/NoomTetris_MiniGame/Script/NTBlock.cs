/*
 * One visible cell of a falling piece. It clones a model object and keeps a fractional grid
 * position that eases each frame toward whole-number target cell coordinates. That position is
 * mapped to local space through the game's grid. Callers shift the target with SetDeltaTarget,
 * advance motion with Update, and poll IsMoving to learn when the block has settled. Die starts a
 * shrink that ends in the Dead state, and DestroyGameObject then removes the object.
 */
using UnityEngine;
using TMPro;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBlock
    {
        protected NTGrid            m_Grid;

        /// <summary>
        /// Normal is an alias of Alive; both have the value 0.
        /// </summary>
        public enum State
        {
            Alive = 0,
            Dying = 1,
            Dead = 2,
            Normal = Alive,
        }
        public State                m_State;

        /// <summary>
        /// Fractional position: x follows the i index and y the j index. It trails m_TargetI and
        /// m_TargetJ until both are reached.
        /// </summary>
        private Vector2             m_CurrentIJ;
        private Vector3             m_TargetScale = Vector3.one;
        private int                 m_TargetI;
        private int                 m_TargetJ;
        private bool                m_IsMoving;

        public GameObject m_GameObject;

        /// <summary>
        /// ScNoomTetris.Inst must already be set, since the starting position comes from its grid.
        /// The clone is parented beside the model and tinted through the first SpriteRenderer among
        /// its children, inactive ones included.
        /// </summary>
        public NTBlock(int i, int j, GameObject _Model, Color _col, NTGrid _Grid, IInstantiator instantiator)
        {
            m_GameObject = instantiator.InstantiatePrefab(_Model);
            m_GameObject.transform.parent = _Model.transform.parent;

            m_TargetI = i;
            m_TargetJ = j;
            m_CurrentIJ = new Vector2(i, j);
            m_TargetScale = Vector3.one;
            m_IsMoving = true;
            m_State = State.Alive;
            m_Grid = _Grid;

            m_GameObject.transform.localPosition = ScNoomTetris.Inst.m_Grid.PosFromFloatCoord(m_CurrentIJ);
            m_GameObject.transform.GetComponentInChildren<SpriteRenderer>(true).color = _col;
            m_GameObject.SetActive(true);
        }

        public void Update(float _Speed, float _LateralSpeed)
        {
            ExecuteMovement(_Speed, _LateralSpeed);

            // The distance is the sum of both axis gaps, so a block counts as settled only when
            // both axes have reached their targets.
            if (DistToTarget() < 0.001f)
            {
                m_IsMoving = false;
            }
        }

        void ExecuteMovement(float _SpeedFall, float _SpeedLateral)
        {
            // A dying block eases its scale toward zero. At 60 frames per second fAlpha is about
            // 0.083, so the scale loses about 8 percent per frame, and the 0.5 cap limits the step
            // on long frames. Once the x scale drops under 0.05 the block turns Dead and its
            // position stops updating.
            if (m_State == State.Dying)
            {
                float fAlpha = Mathf.Min(Time.deltaTime * 5, 0.5f);
                Vector3 NextScale = m_GameObject.transform.localScale;
                NextScale = NextScale * (1 - fAlpha) + m_TargetScale * fAlpha;
                m_GameObject.transform.localScale = NextScale;

                if (m_GameObject.transform.localScale.x < 0.05f)
                {
                    m_State = State.Dead;
                }
            }
            if (m_State != State.Dead)
            {
                float x = m_CurrentIJ.x - m_TargetI;
                float absX = Mathf.Abs(x);
                // The i axis moves at the fall speed in cells per second. When the remaining gap
                // is smaller than one frame's step, it snaps to the target and so never
                // overshoots. For example, speed 10 and delta time 0.02 give a step of 0.2.
                if (absX < _SpeedFall * Time.deltaTime)
                {
                    m_CurrentIJ.x = m_TargetI;
                }
                else if (absX > 0.0001f)
                {
                    m_CurrentIJ.x -= x * _SpeedFall / absX * Time.deltaTime;
                }

                float y = m_CurrentIJ.y - m_TargetJ;
                float absY = Mathf.Abs(y);
                // The j axis works the same way with the lateral speed, independently of i.
                if (absY < _SpeedLateral * Time.deltaTime)
                {
                    m_CurrentIJ.y = m_TargetJ;
                }
                else if (absY > 0.0001f)
                {
                    m_CurrentIJ.y -= y * _SpeedLateral / absY * Time.deltaTime;
                }

                m_GameObject.transform.localPosition = ScNoomTetris.Inst.m_Grid.PosFromFloatCoord(m_CurrentIJ);
            }
        }

        public bool IsMoving()
        {
            // Dying or Dead blocks never report movement, so they do not hold up the settling
            // checks.
            return m_IsMoving && m_State == State.Alive;
        }

        public virtual int GetTargetI()
        {
            return m_TargetI;
        }
        public virtual int GetTargetJ()
        {
            return m_TargetJ;
        }



        /// <summary>
        /// Sets the target to the nearest whole cell of the current position, so the block finishes
        /// only the small fractional step to that cell.
        /// </summary>
        public virtual void ResetTarget()
        {
            m_TargetI = Mathf.RoundToInt(m_CurrentIJ.x);
            m_TargetJ = Mathf.RoundToInt(m_CurrentIJ.y);
        }

        public virtual float DistToTarget()
        {
            return Mathf.Abs(m_CurrentIJ.x - m_TargetI) + Mathf.Abs(m_CurrentIJ.y - m_TargetJ);
        }

        public virtual void SetDeltaTarget(int di, int dj)
        {
            // Offsets add onto the current target. An out-of-range result is only logged and the
            // target keeps it, and movement is switched back on.
            m_TargetI += di;
            m_TargetJ += dj;
            if (m_TargetI < 0 || m_TargetI >= m_Grid.m_Width || m_TargetJ < 0 || m_TargetJ >= m_Grid.m_Height)
            {
                Debug.Log("Couille dans le pot");
            }
            m_IsMoving = true;
        }

        public virtual void Die()
        {
            m_TargetScale = Vector3.zero;
            m_State = State.Dying;
        }
        public virtual void DestroyGameObject()
        {
            Object.Destroy(m_GameObject);
        }
    }
}
