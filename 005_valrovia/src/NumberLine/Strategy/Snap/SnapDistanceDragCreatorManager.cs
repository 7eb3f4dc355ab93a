/*
 * Registers the creators listed in the inspector with the base manager during Awake, so the list
 * is filled and sorted by priority early in this object's life.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SnapDistanceDragCreatorManager : SnapDragCreatorManager<float>
    {
        [SerializeField] protected List<SnapDistanceDragCreator> snapDistanceDragCreators = new List<SnapDistanceDragCreator>();

        private void Awake()
        {
            for (int i = 0; i < snapDistanceDragCreators.Count; i++)
            {
                AddSnapContextDragCreator(snapDistanceDragCreators[i]);
            }
        }
    }
}
