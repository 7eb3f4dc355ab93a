/*
 * Draws one bezier arc between two world points and places a text label near the arc's middle.
 * SetPositions places four control transforms so the arc bows out sideways from the straight
 * segment, then asks the spline to redraw. It stores the point the spline returns as Center, moves
 * and aligns the label around it and scales the label's maximum text size with the arc's length.
 * Awake caches the label's size bounds and the screen's vertical world range, so it must run
 * before SetPositions. Reset collapses the controls and clears both curve and text. onRefreshed
 * fires after every SetPositions.
 */
using UnityEngine;
using Zenject;
using TalreLin.UI.Utils;
using UnityEngine.UI;
using TalreLin.Views;
using UnityEngine.EventSystems;

namespace VALROVIA.NumberLine
{
    public class NumberLineSpline : MonoBehaviour
    {
        [SerializeField] private Transform informationTransform;
        [SerializeField] private UnityEngine.UI.Text text;
        [SerializeField] private BezierSpline bezierSpline;
        [SerializeField] private Transform t1;
        [SerializeField] private Transform t2;
        [SerializeField] private Transform t3;
        [SerializeField] private Transform t4;

        private int textMaxSize;
        private int textMinSize;

        private float splineMinY;
        private float splineMaxY;

        public event System.Action<NumberLineSpline> onRefreshed;

        public Vector2 Center { get; private set; }

        private void Awake()
        {
            textMaxSize = text.resizeTextMaxSize;
            textMinSize = text.resizeTextMinSize;

            // World y of the bottom and top screen edges from the main camera. Control handles are
            // clamped between them so the arc does not rise or dip off screen.
            splineMinY = Camera.main.ScreenToWorldPoint(Vector2.zero).y;
            splineMaxY = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y;
        }

        public void SetPositions(Vector3 _p1, Vector3 _p2)
        {
            // Worked case: _p1 (0,0), _p2 (3,0) gives offsetLength 0.99 and angle π/2, so next =
            // (0, 0.99) and previous = (3, 0.99), and both handles sit above the segment.
            var lp2 = _p2 - _p1;

            Vector3 origin = _p1;
            float offsetLength = Vector3.Magnitude(_p2 - _p1) * (0.33f);

            Vector3 next = origin;
            float angle = Mathf.Atan2(lp2.y, lp2.x) + Mathf.PI / 2;

            next.x = origin.x + offsetLength * Mathf.Cos(angle);
            next.y = origin.y + offsetLength * Mathf.Sin(angle);
            // previous reuses this clamped y, so both inner handles always share one height.
            next.y = Mathf.Clamp(next.y, splineMinY, splineMaxY);

            Vector3 previous = new Vector3(_p2.x - offsetLength * Mathf.Cos(-angle), next.y);
            Vector3 lineEnd = _p2;

            t1.position = origin;
            t2.position = next;
            t3.position = previous;
            t4.position = lineEnd;

            // DrawCurve returns a Vector3, and the Vector2 property drops its z.
            Center = RefreshSpline();

            // The label sits 1.5 units above Center when the line runs rightward and 1.5 below
            // when it runs leftward or straight up or down.
            Vector3 infoPos = new Vector3(Center.x, Center.y + (1.5f * (_p2.x > _p1.x ? 1 : -1)));
            informationTransform.position = infoPos;

            // Below world y 0 the text anchors at its top, otherwise at its bottom.
            SetTextAlignement(infoPos.y < 0f ? TextAnchor.UpperCenter : TextAnchor.LowerCenter);

            // For the 0.99 example this requests round(19.8) = 20, which is then clamped to the
            // bounds cached in Awake.
            SetTextSizeMax(Mathf.RoundToInt(offsetLength * 20));

            onRefreshed?.Invoke(this);
        }

        private void SetTextAlignement(TextAnchor _alignement)
        {
            text.alignment = _alignement;
        }

        private void SetTextSizeMax(int _size)
        {
            // The guard compares the unclamped request with the current value, so the clamped
            // result can still be written again on later calls.
            if (text.resizeTextMaxSize != _size)
                text.resizeTextMaxSize = Mathf.Clamp(_size, textMinSize, textMaxSize);
        }

        public void DisplayInformation(string _info)
        {
            text.text = _info;
        }

        public void Reset()
        {
            // Uses localPosition, so a reset curve collapses onto its parent, whereas SetPositions
            // sets world positions.
            t1.localPosition = Vector3.zero;
            t2.localPosition = Vector3.zero;
            t3.localPosition = Vector3.zero;
            t4.localPosition = Vector3.zero;

            bezierSpline.Clear();
            text.text = "";
        }

        #region CurveCreator

        public void SetColor(Color _col)
        {
            bezierSpline.SetColor(_col);
            text.color = _col;
        }

        public void SetTicknes(float _tickness)
        {
            bezierSpline.SetTickness(_tickness);
        }

        public Vector3 RefreshSpline()
        {
            return bezierSpline.DrawCurve();
        }

        #endregion
    }
}
