/*
 * A unit system asset lists units, each with a factor that converts it to the base unit. Units are
 * found by exact name; the first match is used, and an unknown unit throws. GetBaseValue
 * multiplies by the factor and ConvertValue divides by it. With "cm" at factor 0.01, 20 cm gives
 * 0.2 in base units, and 0.2 converts back to 20.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace TalreLin.UnitSystem {
    [CreateAssetMenu(fileName = "UnitSystem", menuName = "We Want To Create/UnitSystem", order = 1)]
    public class UnitSystem : ScriptableObject {

        [SerializeField] public string label;
        [SerializeField] public string baseUnit;
        [SerializeField] public List<UnitElement> elements;

        public float GetBaseValue(float value, string unit) {
            var element = elements.Find(e => e.unit == unit);
            if (element != null) {
                return element.factorToBase * value;
            } else {
                throw new Exception("Unknown unit " + unit + " in " + label + " unit system");
            }
        }

        public float ConvertValue(float value, string unit) {
            var element = elements.Find(e => e.unit == unit);
            if (element != null) {
                return value / element.factorToBase;
            } else {
                throw new Exception("Unknown unit " + unit + " in " + label + " unit system");
            }
        }

        /// <summary>
        /// A list passed in is cleared and refilled, so callers can reuse one list. Without one, a
        /// new list is created.
        /// </summary>
        public List<string> GetUnits(List<string> units = null) {
            units = units == null ? new List<string>() : units;
            units.Clear();
            var i = 0;
            foreach (var element in elements) {
                units.Add(element.unit);
                i++;
            }

            return units;
        }
    }

    [Serializable]
    public class UnitElement {
        public string unit;

        /// <summary>
        /// For example, with metres as the base unit, "cm" would have factor 0.01.
        /// </summary>
        [Tooltip("When multiplying this unity by this factor, we get the value in base units")]
        public float factorToBase;
    }
}
