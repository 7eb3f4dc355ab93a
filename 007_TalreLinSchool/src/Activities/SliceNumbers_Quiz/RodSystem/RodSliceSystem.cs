using System;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem
{
    /// <summary>
    /// Slices rods: a swipe that crosses a rod from side to side cuts it where it crosses. Near enough to the rod's
    /// target (a quarter of a unit of length; a target in another unit than the marks is converted to theirs), the rod
    /// is cut off; elsewhere the slice is wrong, which it tells.
    /// </summary>
    public class RodSliceSystem : MonoBehaviour
    {
        private const float Tolerance = 0.25f;

        public event Action onWrongSlice;

        private bool swiping;
        private Vector3 swipeStart;

        private void Update()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            Vector3 pos = cam.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0f;
            if (Input.GetMouseButtonDown(0))
            {
                swiping = true;
                swipeStart = pos;
            }
            else if (Input.GetMouseButtonUp(0) && swiping)
            {
                swiping = false;
                foreach (RodWave wave in FindObjectsOfType<RodWave>())
                {
                    foreach (Transform entity in wave.Entities)
                    {
                        if (entity != null)
                        {
                            TrySlice(wave, entity.GetComponent<Sliceable>(), swipeStart, pos);
                        }
                    }
                }
            }
        }

        private void TrySlice(RodWave _wave, Sliceable _rod, Vector3 _from, Vector3 _to)
        {
            RodData data = _wave.GetRodData(_rod);
            BoxCollider box = _rod.GetComponent<BoxCollider>();
            float length = box.size.y;
            Vector3 enter = _rod.transform.InverseTransformPoint(_from);
            Vector3 exit = _rod.transform.InverseTransformPoint(_to);
            float halfWidth = box.size.x * 0.5f;
            if (Mathf.Min(enter.x, exit.x) > -halfWidth || Mathf.Max(enter.x, exit.x) < halfWidth)
            {
                return;
            }
            float y = Mathf.Lerp(enter.y, exit.y, -enter.x / (exit.x - enter.x));
            if (y < 0f || y > length)
            {
                return;
            }
            float value = data.unitSystem != null ? data.unitSystem.ConvertValue(data.unitSystem.GetBaseValue(data.value, data.targetUnit), data.gradationUnit) : data.value;
            float error = y - length * (value - data.min) / (data.max - data.min);
            var slice = new Slice(_rod, _from, _to);
            slice.Begin(Mathf.Abs(error) <= Tolerance);
            if (slice.GoodSlice)
            {
                slice.CutSlice(error);
                Destroy(_rod.gameObject);
            }
            else
            {
                onWrongSlice?.Invoke();
            }
            slice.End();
        }
    }
}
