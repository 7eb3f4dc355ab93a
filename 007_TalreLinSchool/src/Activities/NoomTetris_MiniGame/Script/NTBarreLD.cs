/*
 * Creates pieces for the game from random draws, passing the shared grid, the two block models and
 * the instantiator to every piece. Each creation method picks a piece class and a size, and
 * Unity's integer Random.Range leaves out its upper bound, so Random.Range(2, 5) gives 2, 3 or 4.
 * A piece's colour comes from NTColor.GetColorNoom of its size. Starting columns come from StartJ,
 * except in CreateNewBarre, which always places expand pieces at column 4.
 */
using TalreLin.School.Activities.NoomTetris_MiniGame.Script;
using UnityEngine;
using System.Collections.Generic;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTBarreLD
    {
        private NTGrid m_Grid;
        private GameObject m_ModelBlock;
        private GameObject m_ModelExpand;

        private List<int> m_ListOfRnd = new List<int>();

        private IInstantiator instantiator;

        public NTBarreLD(NTGrid _Grid, GameObject _ModelBlock, GameObject _ModelExpand, IInstantiator instantiator)
        {
            m_Grid = _Grid;
            m_ModelBlock = _ModelBlock;
            m_ModelExpand = _ModelExpand;
            this.instantiator = instantiator;
            // Init has an empty body, so the constructor only stores references.
            Init();
        }

        public void Init()
        {
            
        }

        /// <summary>
        /// Appends ten entries (three 0s, six 1s and one 2) on every call, so repeated calls keep
        /// growing the list.
        /// </summary>
        public void FillListOfRandom()
        {
            m_ListOfRnd.Add(0);
            m_ListOfRnd.Add(0);
            m_ListOfRnd.Add(0);

            m_ListOfRnd.Add(1);
            m_ListOfRnd.Add(1);
            m_ListOfRnd.Add(1);
            m_ListOfRnd.Add(1);
            m_ListOfRnd.Add(1);
            m_ListOfRnd.Add(1);

            m_ListOfRnd.Add(2);            
        }

        public NTBarreBase CreateNewBarre()
        {
            int number;
            bool orientaiton;

            // r takes 11 values: 0–1 gives a vertical piece (2/11), 2 gives a double piece (1/11)
            // and 3–10 gives an expand piece (8/11).
            int r = Random.Range(0, 11);
            switch (r)
            {
                case 0:
                case 1:
                    // Barre Vertical   
                    number = Random.Range(2, 5);
                    return new NTBarreVertical(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);

                case 2:
                    // Barre Double Horizontal   
                    number = Random.Range(1, 5);
                    return new NTBarreDouble(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);

                default:

                    // Barre Expand
                    int max = Mathf.Min(ScNoomTetris.Inst.m_ResultCounter+4,6);
                    number = Random.Range(2, max);
                    // Random.Range(1, 3) returns 1 or 2, so each orientation has an even chance.
                    orientaiton = (Random.Range(1, 3) == 1);
                    return new NTBarreExpand(0, 4, number, orientaiton, m_ModelBlock, m_ModelExpand, m_Grid, NTColor.GetColorNoom(number), instantiator);
            }
        }

        /// <summary>
        /// Builds a one-block piece at any given cell, which is the shape NTBarreExpand's explosion
        /// requests through ScNoomTetris.
        /// </summary>
        public NTBarreBase CreateBarreOne(int i, int j)
        {
            return new NTBarreBase(i, j, 1, m_ModelBlock, m_Grid, NTColor.GetColorNoom(1), instantiator);
        }

        public NTBarreBase CreateNewEasyBarre()
        {
            // r runs from 1 to 10: 1–3 gives size 1 (30%), 4–5 gives 2, 6–7 gives 3, 8 gives 4
            // (10%), and 9–10 gives 5.
            int r = Random.Range(1, 11);
            int number = 1;
            if (r > 3)
            {
                if (r < 6)
                    number = 2;
                else if (r < 8)
                    number = 3;
                else if (r < 9)
                    number = 4;
                else
                    number = 5;
            }
            return new NTBarreVertical(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);

        }

        public NTBarreBase CreateNewMiddleBarre()
        {
            int number = Random.Range(1, 6);
            bool orientaiton = (Random.Range(1, 3) == 1);
            // Sizes run 1–5; r 0–1 gives a horizontal row (2/7), 2–3 gives a double piece (2/7)
            // and 4–6 gives an expand piece (3/7).
            int r = Random.Range(0, 7);
            if (r < 2)
                return new NTBarreBase(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);
            else if (r < 4)
                return new NTBarreDouble(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);
            else
                return new NTBarreExpand(0, StartJ(number), number, orientaiton, m_ModelBlock, m_ModelExpand, m_Grid, NTColor.GetColorNoom(number), instantiator);
        }

        public NTBarreBase CreateNewDifficultBarre()
        {
            // Sizes are 5 or 6, and the piece is a horizontal row or an expand piece with even
            // odds.
            int number = Random.Range(5, 7);
            bool orientaiton = (Random.Range(1, 3) == 1);
            int r = Random.Range(0, 4);
            if (r < 2)
                return new NTBarreBase(0, StartJ(number), number, m_ModelBlock, m_Grid, NTColor.GetColorNoom(number), instantiator);
            else
                return new NTBarreExpand(0, StartJ(number), number, orientaiton, m_ModelBlock, m_ModelExpand, m_Grid, NTColor.GetColorNoom(number), instantiator);
        }

        /// <summary>
        /// Every shown caller passes a size of at most 6, so the result is 4. Larger sizes start at
        /// 10 - size, which puts the last block of a row at column 9; for example, size 7 starts at
        /// column 3.
        /// </summary>
        private int StartJ(int size)
        {
            if (size <= 6)
                return 4;
            return 10 - size;
        }

     
    }
}
