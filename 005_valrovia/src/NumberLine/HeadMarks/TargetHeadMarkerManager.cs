/*
 * Holds a serialized head mark view manager and an empty list of target points, and declares no
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    public class TargetHeadMarkerManager : MonoBehaviour
    {
        [SerializeField]
        private HeadMarkViewManager headMarkViewManager;

        private List<NumberLinePoint> targetPoints = new List<NumberLinePoint>();
    }
}
