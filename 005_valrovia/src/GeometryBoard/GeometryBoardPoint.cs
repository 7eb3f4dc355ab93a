/*
 * A board point that keeps its coordinates, plays Animator triggers and tracks the geo points that
 * currently touch it. Adding or removing a touching point tweens the highlight color through the
 * base class. A wave request is either played on the point itself or passed on to every touching
 * geo point.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.GeometryBoard
{
    public class GeometryBoardPoint : GeometryBoardPointBase
    {
        /// <summary>
        /// Read in Awake from the same GameObject, and every trigger goes through PlayAnimation.
        /// </summary>
        private Animator myAnimator;
        public GeoCoordinate CurrentCoordinate { get; private set; }
        public GeoCoordinate BoardCoordinate { get; private set; }
        /// <summary>
        /// AddTouchedPoint keeps this list free of duplicates, and ClearEmptyPoints drops destroyed
        /// entries before a wave is played.
        /// </summary>
        private List<GeometryBoardGeoPoint> touchedGeoPoints = new List<GeometryBoardGeoPoint>();
        protected override void Awake()
        {
            base.Awake();
            myAnimator = GetComponent<Animator>();
        }
        /// <summary>
        /// Unity calls this each time the object becomes visible to a camera, so the idle trigger
        /// is set again on every reappearance.
        /// </summary>
        private void OnBecameVisible()
        {
            PlayAnimation("idle");
        }

        public void Init(GeoCoordinate coord)
        {
            CurrentCoordinate = coord;
        }
        public void SetBoardCoordinate(GeoCoordinate coord)
        {
            BoardCoordinate = coord;
        }

        public void PlayWave()
        {
            StartCoroutine(PlayWaveCoroutine());
        }

        /// <summary>
        /// Purges destroyed entries, stops if the GameObject is inactive, then waits one frame
        /// before deciding. With no touching geo points the point plays its own wave; otherwise
        /// each touching geo point waves instead.
        /// </summary>
        private IEnumerator PlayWaveCoroutine()
        {
            ClearEmptyPoints();
            if (gameObject.activeSelf == false) yield break;

            yield return null;
            if (touchedGeoPoints.Count < 1)
            {
                PlayAnimation("wave");
                yield break;
            }

            for (int i = 0; i < touchedGeoPoints.Count; i++)
            {
                touchedGeoPoints[i].PointWave();
            }
        }

        private void PlayAnimation(string trigger)
        {
            myAnimator.SetTrigger(trigger);

        }

        /// <summary>
        /// Entries are gathered first and removed afterwards, so the list is not changed while it
        /// is being indexed.
        /// </summary>
        private void ClearEmptyPoints()
        {
            List<GeometryBoardGeoPoint> toRemove = new List<GeometryBoardGeoPoint>();
            for (int i = 0; i < touchedGeoPoints.Count; i++)
            {
                if (touchedGeoPoints[i] == null)
                {
                    toRemove.Add(touchedGeoPoints[i]);
                }
            }
            for (int i = 0; i < toRemove.Count; i++)
            {
                touchedGeoPoints.Remove(toRemove[i]);
            }
        }

        /// <summary>
        /// The yellow highlight starts only when the point is new to the list, so repeated touches
        /// by the same geo point do not restart the tween.
        /// </summary>
        public void AddTouchedPoint(GeometryBoardGeoPoint point)
        {
            if (!touchedGeoPoints.Contains(point))
            {
                touchedGeoPoints.Add(point);
                OnTouchAnimaiton(true);
            }
        }

        public void RemoveTouchedPoint(GeometryBoardGeoPoint point)
        {
            if (touchedGeoPoints.Contains(point))
            {
                touchedGeoPoints.Remove(point);
                OnTouchAnimaiton(false);
            }
        }
        /// <summary>
        /// For x 3 and y -1 this builds "(3,-1)".
        /// </summary>
        public string GetCoordText()
        {
            return "(" + CurrentCoordinate.x.ToString() + "," + CurrentCoordinate.y.ToString() + ")";
        }
    }
}
