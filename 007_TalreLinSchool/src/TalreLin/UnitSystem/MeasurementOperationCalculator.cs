/*
 * Evaluates additive measurement expressions such as "1m-20cm+5mm". It splits the expression into
 * signed terms and converts each term to base units with the named unit system. The results are
 * summed into one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.UnitSystem {
    [CreateAssetMenu(menuName = "We Want To Create/MeasurementOperationCalculator", fileName = "MeasurementOperationCalculator")]
    public class MeasurementOperationCalculator : ScriptableObject {

        [Serializable]
        private class UnitSystemContainer {
            [SerializeField]
            public string name;
            [SerializeField]
            public UnitSystem unitSytem;
        }

        [SerializeField]
        private List<UnitSystemContainer> unitSystems;

        /// <summary>
        /// Splits on '-' first, then each piece on '+'. Example: "1m-20cm+5mm" becomes "1m" and
        /// "-20cm+5mm", then "1m", "-20cm", "5mm". The sign stays only on the term it prefixed.
        /// </summary>
        public IEnumerable<string> ParseMeasurementOperation(string operation) {
            return ParseMeasurementSubstractionOperation(operation).SelectMany(c => c.Split('+'));
        }

        private IEnumerable<string> ParseMeasurementSubstractionOperation(string operation) {
            // Null or empty input yields no terms, so the calculation returns 0.
            if (string.IsNullOrEmpty(operation)) {
                return Enumerable.Empty<string>();
            }

            // Removing empty entries stops a leading '-' or "--" from producing empty terms.
            var terms = operation.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            // With a leading '-', every term is negative, e.g. "-5cm-3cm" gives "-5cm" and "-3cm".
            // Otherwise the first term keeps no sign.
            if (operation.StartsWith("-")) {
                return terms.Select(str => "-" + str);
            }

            return terms.Skip(1).Select(str => "-" + str).Prepend(terms.First());
        }

        public bool TryGetMeasurementTermBaseValue(string term, UnitSystem unitSystem, out float result) {
            result = 0f;
            UnitElement bestElement = null;
            var found = false;
            // Every unit whose trimmed text appears anywhere in the term is a candidate, and the
            // longest one wins. In "20cm", "cm" beats "m".
            foreach (var e in unitSystem.elements) {
                if (term.Contains(e.unit.Trim())) {
                    if (bestElement == null || e.unit.Length > bestElement.unit.Length) {
                        bestElement = e;
                    }
                    found = true;
                }
            }
            if (found) {
                // The number is whatever comes before the unit's length at the end of the term.
                // int.TryParse accepts a leading '-', so "-20cm" gives -20 × factor. Decimals such
                // as "1.5m" fail.
                if (int.TryParse(term.Substring(0, term.Length - bestElement.unit.Trim().Length), out int value)) {
                    result = value * bestElement.factorToBase;
                    return true;
                }
            }
            return false;
        }

        public float CalculateMeasurementOperation(string operation, string unitSystemName) {
            // First throws if no unit system has this name.
            var unitSystem = GetUnitSystem(unitSystemName);
            var terms = ParseMeasurementOperation(operation);

            var result = 0f;
            foreach (var term in terms) {
                if (TryGetMeasurementTermBaseValue(term, unitSystem, out float termValue)) {
                    result += termValue;
                } else {
                    // Evaluation stops at the first term that cannot be parsed, and no partial sum
                    // is returned.
                    throw new Exception("Invalid operation, unknown term : " + term);
                }
            }

            return result;
        }

        
        private UnitSystem GetUnitSystem(string name) {
            return unitSystems.First(t => t.name == name).unitSytem;
        }
    }
}
