/*
 * Makes a mergeable piece that carries the number set on an attached belt multiplicator and hands
 * it to a sushi it merges with. Awake subscribes to the belt's change event and seeds the base
 * values from the belt, SetValues pushes a multiplier back into the belt, and Merge hides the
 * belt, animates the other piece's multiplicand and destroys this object. Orientation is pinned to
 * NONE, while SetCurrentSpot turns the piece and its label to suit the parent sushi.
 */
using System;
using System.Collections;
using TalreLin.Commands;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Interactors;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger
{
    public class SushiBeltMergeable : SushiMergeableBase
    {
        [SerializeField]
        private SushiBeltMultiplicator belt;
        [SerializeField]
        private TextMesh valueDisplayer;

        public override SushiMergeableOrientation Orientation
        {
            get { return SushiMergeableOrientation.NONE; }
        }

        /// <summary>
        /// The argument is ignored, so the stored orientation stays NONE and matches the getter.
        /// </summary>
        public override void SetOrientation(SushiMergeableOrientation _orientation)
        {
            mergeableOrientation = SushiMergeableOrientation.NONE;
        }

        void Awake()
        {
            belt.m_OnValueChange += OnValueChanged;
            // Seeds the base with the belt's current value as multiplier and 1 as multiplicand.
            SetValues(belt.IntValue, 1);
        }

        void OnDestroy()
        {
            belt.m_OnValueChange -= OnValueChanged;
        }

        private void OnValueChanged(int _value)
        {
            int multiplier = _value;
            m_Multiplier = multiplier;
            m_Multiplier = 1;
        }

        public override IEnumerator Merge(SushiMergeableBase _mergeable, MergerOrientation _mergerOrientation)
        {
            // Only a piece whose multiplicand is 1 can take the belt value; anything else ends the
            // coroutine with neither object changed.
            if (_mergeable.Multiplicand != 1)
                yield break;

            belt.Hide(true);

            float animDuration = 0.1f;
            int value = belt.IntValue;
            (_mergeable as SushiMergeable).AnimateMultiplicand(value, animDuration);

            // Object.Destroy takes effect at the end of the frame, while the animation started
            // above runs on the other object.
            UnityEngine.Object.Destroy(gameObject);
            yield break;
        }

        public override void SetValues(int _multiplier, int _multiplicand)
        {
            base.SetValues(_multiplier, _multiplicand);
            // The handler is detached while the belt is set, so the belt's own change event does
            // not run OnValueChanged for a value that came from here.
            belt.m_OnValueChange -= OnValueChanged;
            belt.SetValue(_multiplier, 1000);
            belt.m_OnValueChange += OnValueChanged;
        }

        public override void SetCurrentSpot(UnityEngine.GameObject _currentSpot)
        {
            base.SetCurrentSpot(_currentSpot);

            if (_currentSpot != null)
            {
                Sushi spot = _currentSpot.GetComponentInParent<Sushi>();

                if (spot != null)
                {
                    if (spot.IsVertical)
                    {
                        transform.localRotation = Quaternion.identity;
                        valueDisplayer.transform.localRotation = Quaternion.identity;
                        valueDisplayer.anchor = TextAnchor.LowerCenter;
                        valueDisplayer.transform.localPosition = new Vector3(0, 0.3f, 0);
                    }
                    else
                    {
                        // Horizontal spots turn the piece 90 degrees and the label -90 degrees, so
                        // the text stays upright while anchored to the side.
                        transform.localEulerAngles = new Vector3(0, 0, 90);
                        valueDisplayer.transform.localEulerAngles = new Vector3(0, 0, -90);
                        valueDisplayer.anchor = TextAnchor.MiddleRight;
                        valueDisplayer.transform.localPosition = new Vector3(0, 0.7f, 0);
                    }
                }
            }
        }
    }
}
