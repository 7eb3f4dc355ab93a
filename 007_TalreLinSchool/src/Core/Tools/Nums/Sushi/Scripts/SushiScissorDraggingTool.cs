using System.Collections;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    /// <summary>
    /// Scissors over one sushi: Cut splits it along the row or column line nearest the cursor, the cut-off part
    /// becoming a new sushi set a little apart; a cursor off the array cuts nothing.
    /// </summary>
    public class SushiScissorDraggingTool : MonoBehaviour
    {
        [Inject] private DiContainer container;
        [SerializeField] private float gap = 0.5f;

        private Sushi sushi;
        private Vector3 cursor;

        public void SetSushi(Sushi sushi)
        {
            this.sushi = sushi;
        }

        public void SetCursor(Vector3 position)
        {
            cursor = position;
        }

        public IEnumerator Cut()
        {
            if (sushi == null)
            {
                yield break;
            }
            // Cursor in cells from the array's lower-left corner.
            Vector3 local = cursor - sushi.transform.position + new Vector3(0.5f, 0);
            if (local.x < 0 || local.x > sushi.Multiplicand || local.y < 0 || local.y > sushi.Multiplier)
            {
                yield break; // dropped off the array: nothing is cut
            }
            int column = Mathf.Clamp(Mathf.RoundToInt(local.x), 1, sushi.Multiplicand - 1);
            int row = Mathf.Clamp(Mathf.RoundToInt(local.y), 1, sushi.Multiplier - 1);
            bool columnCut = sushi.Multiplicand > 1 && (sushi.Multiplier == 1 || Mathf.Abs(local.x - column) < Mathf.Abs(local.y - row));
            if (!columnCut && sushi.Multiplier == 1)
            {
                yield break;
            }

            var piece = container.InstantiatePrefabForComponent<Sushi>(sushi.gameObject, sushi.transform.parent);
            if (columnCut)
            {
                piece.transform.position = sushi.transform.position + new Vector3(column + gap, 0);
                piece.SetValues(sushi.Multiplier, sushi.Multiplicand - column);
                sushi.SetValues(sushi.Multiplier, column);
            }
            else
            {
                piece.transform.position = sushi.transform.position + new Vector3(0, row + gap);
                piece.SetValues(sushi.Multiplier - row, sushi.Multiplicand);
                sushi.SetValues(row, sushi.Multiplicand);
            }
            yield return null;
        }
    }
}
