using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    /// <summary>
    /// The mark on a placed point: it shows the point's value, or the hide sign while the value
    /// hider holds the point, and raises onSelected when clicked.
    /// </summary>
    public class HeadMarkView : MonoBehaviour, IPointerClickHandler
    {
        [InjectOptional] private HeadMarkViewValueHider valueHider;

        [SerializeField] private TextMesh valueText;
        [SerializeField] private string hideValueSign = "?";

        public NumberLinePoint NumberLinePoint { get; private set; }

        public event Action<HeadMarkView> onSelected;

        public void SetPoint(NumberLinePoint _point, Vector3 _position)
        {
            NumberLinePoint = _point;
            transform.localPosition = _position;
            bool hidden = valueHider != null && valueHider.ContainPoints(_point);
            valueText.text = hidden ? hideValueSign : _point.DecimalValue.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onSelected?.Invoke(this);
        }
    }
}
