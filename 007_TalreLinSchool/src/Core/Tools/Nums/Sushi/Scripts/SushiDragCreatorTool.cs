using System.Collections;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    /// <summary>
    /// Makes a copy of one sushi where the cursor is dragged to; Validate places it.
    /// </summary>
    public class SushiDragCreatorTool : MonoBehaviour
    {
        [Inject] private DiContainer container;

        private Sushi sushi;
        private Vector3 cursor;

        public void SetSushi(Sushi sushi)
        {
            this.sushi = sushi;
        }

        public void SetCursorPosition(Vector3 position)
        {
            cursor = position;
        }

        public IEnumerator Validate()
        {
            if (sushi == null)
            {
                yield break;
            }
            var copy = container.InstantiatePrefabForComponent<Sushi>(sushi.gameObject, sushi.transform.parent);
            // The cursor holds the copy by its centre.
            copy.transform.position = new Vector3(cursor.x - (sushi.Multiplicand * 0.5f - 0.5f), cursor.y - sushi.Multiplier * 0.5f, sushi.transform.position.z);
            yield return null;
        }
    }
}
