/*
 * Finds which graduation indices lie inside the horizontal world extent of an orthographic camera.
 * GetScreenGraduations first stores the camera's left and right edges in the xMin and xMax fields.
 * It then steps from the origin by GraduationStepZoomed and appends NumberLinePoint(index,
 * tenPower) while each position stays strictly inside those edges. AreaContainPointPosition reads
 * the same fields, so it reflects the bounds from the latest GetScreenGraduations call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine{
    public class GraduationsWorldAreaCalculator : IGraduationsCalculator {

        // cameras and viewport
        private Camera lineCamera;
        //camera bounds 
        float xMin, xMax;

        public GraduationsWorldAreaCalculator(Camera _lineCamera)
        {
            lineCamera = _lineCamera;
        }
        /// <summary>
        /// Results are appended, not replaced. If the origin is exactly 0 and off-screen, no branch
        /// matches and nothing is added.
        /// </summary>
        public void GetScreenGraduations(INumberLineParametersGetters _lineParameters, ref List<NumberLinePoint> _graduationsInfo)
        {
            // calcul camera bounds
            CalculCameraBounds(out xMin, out xMax);

                        
            double origin = _lineParameters.OriginPosition;
            int graduationTenPower = _lineParameters.GradutationTenPower;
            double graduationZoomedStep = _lineParameters.GraduationStepZoomed;

            double pointPosition = origin;
            // origin is in camera bounds
            int graduationPosition = 0;
            // When the origin is visible, index 0 is added first, then 1, 2, and so on to the
            // right, then -1, -2, and so on to the left. The output is not sorted.
            if (AreaContainPointPosition(origin)){
                _graduationsInfo.Add(new NumberLinePoint(0, graduationTenPower));
                
                // on se déplace vers la droite
                graduationPosition = 1;
                pointPosition = origin + (graduationZoomedStep * graduationPosition);
                while (AreaContainPointPosition(pointPosition)){
                    _graduationsInfo.Add(new NumberLinePoint(graduationPosition, graduationTenPower));
                    graduationPosition++;
                    pointPosition = origin + (graduationZoomedStep * graduationPosition);
                }
                // on se déplace vers la gauche
                graduationPosition = -1;
                pointPosition = origin + (graduationZoomedStep * graduationPosition);
                while (AreaContainPointPosition(pointPosition)){
                    _graduationsInfo.Add(new NumberLinePoint(graduationPosition, graduationTenPower));
                    graduationPosition--;
                    pointPosition = origin + (graduationZoomedStep * graduationPosition);
                }
                
            }else if (origin > 0){   
                // This jumps to the first index left of xMax. Example: origin 12, xMax 5, step 2
                // gives floor(7/2)+1 = 4, so index -4 sits at position 4. The walk then moves left
                // until it leaves the area.
                graduationPosition = -((int)Math.Floor((origin - xMax) / graduationZoomedStep) + 1);
                pointPosition = origin + (graduationZoomedStep * graduationPosition);
                while (AreaContainPointPosition(pointPosition)){
                    _graduationsInfo.Add(new NumberLinePoint(graduationPosition, graduationTenPower));
                    graduationPosition--;
                    pointPosition = origin + (graduationZoomedStep * graduationPosition);
                }
            }else if (origin < 0){
                // This jumps to the first index right of xMin. Example: origin -12, xMin -5, step
                // 2 gives index 4 at position -4. The walk then moves right.
                graduationPosition = (int)Math.Floor((xMin - origin) / graduationZoomedStep) + 1;
                pointPosition = origin + (graduationZoomedStep * graduationPosition);
                while (AreaContainPointPosition(pointPosition)){
                    _graduationsInfo.Add(new NumberLinePoint(graduationPosition, graduationTenPower));
                    graduationPosition += 1;
                    pointPosition = origin + (graduationZoomedStep * graduationPosition);
                }
            }

        }

        public bool AreaContainPointPosition(double _pointPosition){
            // Both comparisons are strict, so a point exactly on either edge counts as outside.
            return _pointPosition > xMin && _pointPosition < xMax;
        }
        
        private void CalculCameraBounds(out float _xMin, out float _xMax){
            // Camera position at view center
            float xMax  = lineCamera.orthographicSize * lineCamera.aspect;
            _xMin = lineCamera.transform.position.x - xMax;
            _xMax = lineCamera.transform.position.x + xMax;
        }


    }
}
