using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// A noom: a number piece that the slicer cuts and the eater swallows. It stands on its position, one unit high
    /// per unit of value, and shows its value.
    /// </summary>
    public class Nums : ValuableBase
    {
        public override void SetValue(float _value, float _valueMax = 1000)
        {
            base.SetValue(_value, _valueMax);
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null)
            {
                box.size = new Vector3(1f, _value, 1f);
                box.center = new Vector3(0f, _value * 0.5f, 0f);
            }
            TextMesh label = GetComponentInChildren<TextMesh>();
            if (label != null)
            {
                label.text = IntValue.ToString();
            }
        }
    }
}
