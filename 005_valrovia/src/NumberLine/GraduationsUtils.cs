/*
 * Static helpers that build and trim lists of NumberLinePoint graduations. The list overload adds
 * nine points one ten-power finer after each graduation, after the last one, and after a point one
 * step below the first. BornGraduations then drops points whose FullValue lies outside a range.
 * Both write into a caller-owned list without clearing it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALROVIA.NumberLine{
    public static class GraduationsUtils{
        
        public static void GetIntervalGraduations(List<NumberLinePoint> _graduations, ref List<NumberLinePoint> _intervalGraduations){
            // An empty input list adds nothing to the output.
            if (_graduations.Count > 0){
                NumberLinePoint low = _graduations[0];
                NumberLinePoint hight = _graduations.Last();
                // This extra point one step below the first graduation lets the stretch just
                // before the first graduation get its subdivisions too.
                NumberLinePoint lower = new NumberLinePoint(low.Value - 1, low.TenPower);
                NumberLinePoint higher = new NumberLinePoint(hight.Value + 1, hight.TenPower);

                GetIntervalGraduations(lower, low, ref _intervalGraduations);

                for (int i = 0; i< _graduations.Count - 1; i++){
                    GetIntervalGraduations(_graduations[i], _graduations[i+1], ref _intervalGraduations);
                }

                GetIntervalGraduations(hight, higher, ref _intervalGraduations);
            }
            
        }
        /// <summary>
        /// get graduations between a start value and an end value
        /// </summary>
        /// <param name="_from">start value</param>
        /// <param name="_to">end value</param>
        /// <param name="_intervalGraduations">output list</param>
        public static void GetIntervalGraduations(NumberLinePoint _from, NumberLinePoint _to, ref List<NumberLinePoint> _intervalGraduations){
            // Only _from is read. For example, Value 3 and TenPower 1 give Value 30 at TenPower 0,
            // and the loop adds 31 through 39 at TenPower 0.
            int subIntervalTenPower = _from.TenPower - 1;
            double subIntervalValue = _from.Value * 10;

            for (long i = 1; i < 10; i++){
                NumberLinePoint point = new NumberLinePoint(subIntervalValue + (i), subIntervalTenPower);
                _intervalGraduations.Add(point);
            }
        }
        
        public static void BornGraduations (double _valueMin, double _valueMax, ref List<NumberLinePoint> _graduations){
            // After RemoveAt the next element shifts into index i, so i-- makes it get checked.
            // The bounds are inclusive, so points equal to min or max are kept.
            for (int i = 0; i < _graduations.Count; i++){
                if (_graduations[i].FullValue < _valueMin){
                    _graduations.RemoveAt(i);
                    i--;
                }else if (_graduations[i].FullValue > _valueMax){
                    _graduations.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
