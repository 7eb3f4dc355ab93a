using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// While merging is on (the part is dragged), letting the part go near other parts of the same
    /// denominator that make a whole with it joins them back into one circle.
    /// </summary>
    public class CirclePartFractionMerger : MonoBehaviour
    {
        [Inject] private DiContainer factory;
        [SerializeField] private CirclePartFraction circlePartFraction;
        [SerializeField] private CircleFractionable circlePrefab;
        /// <summary>
        /// How near, in world units, another part must lie to join.
        /// </summary>
        [SerializeField] private float mergeDistance = 2.5f;

        public bool mergeEnabled;
        public CircleFractionConfig circleConfig;

        public event Action<CircleFractionable> onCircleSpawned;

        private bool dragged;

        private void Update()
        {
            if (mergeEnabled)
            {
                dragged = true;
            }
            else if (dragged)
            {
                dragged = false;
                Merge();
            }
        }

        private void Merge()
        {
            int denominator = circlePartFraction.Denominator;
            Vector3 position = transform.position;
            // The nearest parts first, until they make one whole.
            var near = FindObjectsOfType<CirclePartFraction>()
                .Where(p => p.Denominator == denominator && Vector2.Distance(p.transform.position, position) <= mergeDistance)
                .OrderBy(p => Vector2.Distance(p.transform.position, position));
            var parts = new List<CirclePartFraction>();
            int sum = 0;
            foreach (var part in near)
            {
                if (sum >= denominator) break;
                parts.Add(part);
                sum += part.Numerator;
            }
            if (sum != denominator || !parts.Contains(circlePartFraction))
            {
                return;
            }

            Vector3 centre = Vector3.zero;
            parts.ForEach(p => centre += p.transform.position);
            centre /= parts.Count;

            var circle = factory.InstantiatePrefab(circlePrefab.gameObject).GetComponent<CircleFractionable>();
            circle.transform.SetParent(transform.parent);
            circle.transform.position = centre;
            var configurator = circle.gameObject.GetComponentRecu<CircleFractionConfigurator>();
            if (configurator != null && circleConfig != null)
            {
                configurator.circleConfig = circleConfig;
                configurator.ConfigureCircle();
            }
            circle.SetDiameter(circlePartFraction.CirclePart.Diameter);
            parts.ForEach(p => Destroy(p.gameObject));
            onCircleSpawned?.Invoke(circle);
        }
    }
}
