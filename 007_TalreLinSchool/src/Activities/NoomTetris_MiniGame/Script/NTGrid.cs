/*
 * Holds the play area's occupancy table and converts cell coordinates into local positions. Each
 * cell stores 0 when empty, or otherwise the number of the piece filling it. The constructor
 * derives the bounds and cell scale from the width-to-height ratio and creates one hidden marker
 * object per cell, which ShowGrid tints from the table. Pieces test cells with IsPositionPossible,
 * record themselves with WritePosition and erase themselves with ClearNumber. The caller finds
 * full lines with IsGridLineComplete.
 */
using UnityEngine;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class NTGrid
    {
        /// <summary>
        /// Screen bounds: y spans -2 to 2, and the other axis is scaled by the width-to-height
        /// ratio.
        /// </summary>
        float       m_YTop;
        float       m_YLow = -2;
        float       m_X0;
        float       m_X9;

        public int m_Width = 10;
        public int m_Height = 12;

        /// <summary>
        /// Depth offsets give every cell its own z, which grows with both i and j.
        /// </summary>
        float       m_Z0 = -3;
        float       m_DecalZPerX = 0.15f;
        float       m_DecalZPerY = 0.05f;

        Vector3     m_Scale;

        int[,]          m_ArrayCase;
        GameObject[,]   m_ArrayGOShowGrid;

        public NTGrid(int Width, int Height, GameObject ModelGrid)
        {
            m_YTop = -m_YLow;
            // With Width 17 and Height 10, m_X0 = -3.4 - 0.5 = -3.9 and m_X9 = 3.4 - 0.5 = 2.9, a
            // span of 6.8.
            m_X0 = m_YLow * Width / Height - 0.5f;
            m_X9 = m_YTop * Width / Height - 0.5f;

            m_Width = Width;
            m_Height = Height;

            m_ArrayCase = new int[m_Width, m_Height];
            m_ArrayGOShowGrid = new GameObject[m_Width, m_Height];
            ModelGrid.SetActive(false);

            // The scale equals the spacing between neighbouring cell centres; for 17 by 10 that is
            // 6.8 / 16 = 0.425 by 4 / 9, about 0.444.
            m_Scale = new Vector3((m_X9 - m_X0) / (m_Width - 1), (m_YTop - m_YLow) / (m_Height - 1), 1);

            for (int i = 0; i < m_Width; i++)
            {
                for (int j = 0; j < m_Height; j++)
                {
                    GameObject NewGridGO = GameObject.Instantiate(ModelGrid);
                    // Markers sit one unit deeper in z than blocks at the same cell.
                    NewGridGO.transform.localPosition = PosFromIntCoord(i, j) + new Vector3(0, 0, 1);
                    NewGridGO.transform.localScale = m_Scale;
                    NewGridGO.transform.parent = ModelGrid.transform.parent;
                    NewGridGO.SetActive(true);
                    NewGridGO.SetActive(false);

                    m_ArrayGOShowGrid[i, j] = NewGridGO;
                }
            }
        }

        public void ShowGrid()
        {
            for (int i = 0; i < m_Width; i++)
                for (int j = 0; j < m_Height; j++)
                {
                    Color c = new Color(1, 1, 1, 0.1f);
                    int v = m_ArrayCase[i, j];
                    // Occupied cells get an opaque colour derived from the piece number, while
                    // empty cells stay faint white. For example, 1 gives channels 63, 31 and 127
                    // out of 255.
                    if (v > 0)
                    {
                        c.r = ((63 * v) % 256) / 255.0f;
                        c.g = ((31 * v) % 256) / 255.0f;
                        c.b = ((127 * v) % 256) / 255.0f;
                        c.a = 1;
                    }
                    m_ArrayGOShowGrid[i, j].GetComponent<SpriteRenderer>().color = c;
                }
        }

        /// <summary>
        /// Index i drives screen y and j drives screen x. For 17 by 10, i = 0 gives y = 3.9 and i =
        /// 16 gives y = -2.9, while j = 0 gives x = -2 and j = 9 gives x = 2. Depth is z = -3 +
        /// 0.15 i + 0.05 j.
        /// </summary>
        public Vector3 PosFromIntCoord(int i, int j)
        {
            Vector3 P = new Vector3(0, 0, -1);

            P.y = - m_X0 - (i / (m_Width - 1f)) * (m_X9 - m_X0);
            P.x = m_YLow + (j / (m_Height - 1f)) * (m_YTop - m_YLow);

            P.z = m_Z0 + i * m_DecalZPerX + j * m_DecalZPerY;

            return P;
        }
         /// <summary>
         /// Uses the same mapping as PosFromIntCoord for fractional coordinates, so a moving block
         /// lands exactly on its cell position once it reaches whole values.
         /// </summary>
         public Vector3 PosFromFloatCoord(Vector2 IJ)
        {
            Vector3 P = new Vector3(0, 0, -1);

            P.y = - m_X0 - (IJ.x / (m_Width - 1f)) * (m_X9 - m_X0);
            P.x = m_YLow + (IJ.y / (m_Height - 1f)) * (m_YTop - m_YLow);

            P.z = m_Z0 + IJ.x * m_DecalZPerX + IJ.y * m_DecalZPerY;

            return P;
        }

        public Vector3 GetScale()
        {
            return m_Scale;
        }


        public void ClearArrayCase()
        {
            for (int i = 0; i < m_Width; i++)
                for (int j = 0; j < m_Height; j++)
                {
                    m_ArrayCase[i, j] = 0;
                }
        }

        public void ClearNumber(int Number)
        {
            for (int i = 0; i < m_Width; i++)
                for (int j = 0; j < m_Height; j++)
                {
                    if (m_ArrayCase[i, j] == Number)
                    {
                        m_ArrayCase[i, j] = 0;
                    }
                }
        }


        /// <summary>
        /// A cell is usable when it is inside the table and either empty or already owned by the
        /// asking piece, so a piece can move into cells it now holds. Passing an id no piece owns,
        /// such as -1, makes every occupied cell count as blocked.
        /// </summary>
        public bool IsPositionPossible(int i, int j, int _AskingBarre)
        {
            if (i < 0 || j < 0)
                return false;

            if (i >= m_Width)
                return false;

            if (j >= m_Height)
                return false;

            if (m_ArrayCase[i, j] > 0 && m_ArrayCase[i, j] != _AskingBarre)
                return false;

            return true;
        }

        public void WritePosition(int i, int j, int Number)
        {
            // Writes outside the table are ignored without any message.
            if (i >= 0 && j >= 0 && i < m_ArrayCase.GetLength(0) && j < m_ArrayCase.GetLength(1))
                m_ArrayCase[i, j] = Number;
        }


        /// <summary>
        /// A line is every j for one i; with the mapping above it is a screen-horizontal row. Any 0
        /// makes it incomplete. The index i must lie within the width.
        /// </summary>
        public bool IsGridLineComplete(int i)
        {
            for (int j = 0; j < m_Height; j++)
            {
                if (m_ArrayCase[i, j] == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
