using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    /// <summary>
    /// One multiplication array: Multiplicand columns (x) by Multiplier rows (y), its origin at the centre of the
    /// lower-left cell's bottom edge. It registers itself with the sushi manager while it lives.
    /// </summary>
    public class Sushi : MonoBehaviour
    {
        [Inject] private SushiManager sushiManager;
        [SerializeField] private int multiplier = 1;
        [SerializeField] private int multiplicand = 1;
        [SerializeField] private bool isVertical;
        [SerializeField] private bool divisionMode;
        [SerializeField] private BoxCollider box;

        /// <summary>
        /// Raised with (Multiplicand, Multiplier).
        /// </summary>
        public event Action<int, int> OnValueChange;

        public int Multiplier { get { return multiplier; } }
        public int Multiplicand { get { return multiplicand; } }
        public bool IsVertical { get { return isVertical; } }
        public bool DivisionMode { get { return divisionMode; } }

        private void Start()
        {
            FitCollider();
            sushiManager.Register(this);
        }

        public void SetIsVertical(bool value)
        {
            isVertical = value;
        }

        public void SetValues(int multiplier, int multiplicand)
        {
            this.multiplier = multiplier;
            this.multiplicand = multiplicand;
            FitCollider();
            OnValueChange?.Invoke(multiplicand, multiplier);
        }

        private void FitCollider()
        {
            box.size = new Vector3(multiplicand, multiplier, 1);
            box.center = box.transform.InverseTransformPoint(transform.position + new Vector3(multiplicand * 0.5f - 0.5f, multiplier * 0.5f));
        }

        private void OnDestroy()
        {
            if (sushiManager)
            {
                sushiManager.Unregister(this);
            }
        }
    }
}
