/*
 * Builds the add-dice list on start with one DiceSpawner per bundle. Each spawner is made through
 * Zenject's instantiator so its [Inject] DiceMain is filled. It is then parented under the scroll
 * content, and the content height grows with the count.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.Dice
{
    public class SpawnerMenu : MonoBehaviour
    {
        #region Variables
        [Inject]
        private IInstantiator instantiator;

        [SerializeField]
        private DiceSpawner spawnerPrefab;

        [SerializeField]
        private RectTransform content;

        [SerializeField]
        private DiceSpawnerBundle[] spawnerBundles;
        #endregion

        #region Unity Methods
        void Start()
        {
            int yOffset = 0;

            foreach (var bundle in spawnerBundles)
            {
                var spawner = instantiator.InstantiatePrefabForComponent<DiceSpawner>(spawnerPrefab);
                spawner.Init(bundle);
                // false keeps the prefab's local layout values instead of preserving its world
                // position.
                spawner.transform.SetParent(content, false);

                // Each spawner adds 100 units of height plus 40 in total, so 3 bundles give a
                // content height of 340.
                yOffset += 100;
            }

            content.sizeDelta = new Vector2(content.sizeDelta.x, yOffset + 40);
        }
        #endregion
    }
}
