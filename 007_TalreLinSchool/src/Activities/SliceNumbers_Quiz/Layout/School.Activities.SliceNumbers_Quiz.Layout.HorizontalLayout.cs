/*
 * Spreads a transform's children evenly across the width of the main orthographic camera's view
 * and eases each child's x toward its slot every frame. GenerateLayout fills two index-aligned
 * lists, slot positions and child transforms, and caches the child count. Update can rebuild when
 * that count changes, then moves the children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Layout
{
    public class HorizontalLayout : MonoBehaviour
    {
        [SerializeField]
        private float speed = 0.2f;

        [SerializeField]
        private float widthMarginPercentage;

        [SerializeField]
        private bool startAtTarget;

        [SerializeField]
        private bool updateOnChildCountChange;

        private List<Vector3> targets = new List<Vector3>();
        private List<Transform> entities = new List<Transform>();

        private int childCount;

        void Start()
        {
        }


        void Update()
        {
            // childCount starts at 0, so with this flag set the first Update builds the layout
            // whenever children exist.
            if (updateOnChildCountChange && childCount != transform.childCount)
            {
                GenerateLayout();
            }

            UpdateTargetPositions();
        }

        private void UpdateTargetPositions()
        {
            int i = 0;
            foreach (Transform e in entities)
            {
                if (e != null)
                {
                    // SmoothStep is applied each frame from the current x with a fixed t, so a
                    // child covers part of the remaining distance per frame and slows as it nears
                    // its target.
                    e.SetX(Mathf.SmoothStep(e.position.x, targets[i].x, speed));
                }

                // i advances even for destroyed children, so entities and targets stay paired by
                // index.
                i += 1;
            }
        }

        public void GenerateLayout()
        {
            targets.Clear();
            entities.Clear();

            float cameraSize = Camera.main.orthographicSize * 2.0f;
            float screenWidth = Camera.main.aspect * cameraSize;

            // Example: orthographicSize 5 and aspect 2 give width 20. A margin of 0.1 leaves 16,
            // split into 4 gaps for 3 children, so spacing is 4, the start is -8 and the targets
            // are -4, 0 and 4.
            float widthMargin = (screenWidth - (screenWidth * widthMarginPercentage * 2)) / (transform.childCount + 1);
            float initXPos = (screenWidth * widthMarginPercentage) - (screenWidth / 2);

            for (int i = 0; i < transform.childCount; i++)
            {
                targets.Add(new Vector3(initXPos + widthMargin * (i + 1), 0f, 0f));
                entities.Add(transform.GetChild(i));

                if (startAtTarget)
                {
                    transform.GetChild(i).position = targets[i];
                }
            }

            childCount = transform.childCount;
        }
    }
}
