using System.Collections.Generic;
using TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem;
using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Layout
{
    /// <summary>
    /// Places a wave's rods on the screen: standing side by side across the width (horizontal layouts) or lying one
    /// above the other (vertical ones), centred or aligned on the layout's side, within a margin of the view.
    /// </summary>
    public class LayoutSystem : MonoBehaviour
    {
        [SerializeField]
        private float margin = 1f;

        public void Place(RodWaveData.Layout _layout, List<Transform> _rods)
        {
            Camera cam = Camera.main;
            float halfHeight = cam.orthographicSize - margin;
            float halfWidth = cam.orthographicSize * cam.aspect - margin;
            bool lying = _layout == RodWaveData.Layout.Vertical || _layout == RodWaveData.Layout.VerticalLeft || _layout == RodWaveData.Layout.VerticalRight;
            bool left = _layout == RodWaveData.Layout.VerticalLeft || _layout == RodWaveData.Layout.HorizontalLeft;
            bool right = _layout == RodWaveData.Layout.VerticalRight || _layout == RodWaveData.Layout.HorizontalRight;
            for (int i = 0; i < _rods.Count; i++)
            {
                float length = _rods[i].GetComponent<BoxCollider>().size.y;
                // The rods share the span evenly; along its length each rod starts at the low side, ends at the high
                // side, or is centred.
                float across = (i + 1) * 2f / (_rods.Count + 1) - 1f;
                float start = left ? -1f : right ? 1f : 0f;
                if (lying)
                {
                    _rods[i].eulerAngles += new Vector3(0f, 0f, -90f);
                    float x = start < 0 ? -halfWidth : start > 0 ? halfWidth - length : -length * 0.5f;
                    _rods[i].position = new Vector3(x, -across * halfHeight, 0f);
                }
                else
                {
                    float y = start != 0 ? -halfHeight : -length * 0.5f;
                    _rods[i].position = new Vector3(across * halfWidth, y, 0f);
                }
            }
        }
    }
}
