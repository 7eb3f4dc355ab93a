/*
 * Fills a RadialLayout with generated Text children, one per clock digit, for the hour or minute
 * ring of a dial. Each public Remap entry point picks a range and step, clears the old digits, and
 * builds new ones in order so the layout arranges them around the circle.
 */
using TalreLin.Math;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace TalreLin.School.Activities.Time_Sandbox
{
	[RequireComponent(typeof(RadialLayout))]
	public class TimeDigitMapper : MonoBehaviour
	{
		[SerializeField]
		private TimeFragmentType timeFragment;

		[SerializeField]
		private Font m_digitFont;

		[SerializeField]
		private int m_digitSize;

		[SerializeField]
		private Color m_digitColor;

		/// <summary>
		/// For an Hour ring, drops the range's last value and appends a final child labelled "12"
		/// instead.
		/// </summary>
		[SerializeField]
		private bool m_Fix24DigitForHour;

		public TimeFragmentType TimeFragment
		{
			get { return timeFragment; }
		}

		public void Remap1_12()
		{
			Remap(0, 12, 1);
		}

		public void Remap13_24()
		{
			Remap(12, 24, 1);
			// The last-added child (24, or the "12" fix digit) is relabelled "0".
			transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "0";
		}

		public void Remap1_60(int _step = 5)
		{
			Remap(0, 60, _step);
		}

		private void Remap(int _from, int _to, int _step)
		{
			Clean();

			RectTransform rectTrans = transform as RectTransform;

			// E.g. Remap(0, 12, 1) with the fix becomes 1..11 plus "12".
			bool bFix24DigitForHour = timeFragment == TimeFragmentType.Hour && m_Fix24DigitForHour;
			if (bFix24DigitForHour)
			{
				_to = _to - 1;
			}

			// _from is excluded, so Remap(0, 60, 5) yields 5, 10 … 60.
			for (int i = _from + _step; i <= _to; i += _step)
			{
				GameObject digitGO = new GameObject("Digit_" + i.ToString());
				digitGO.AddRectransform(rectTrans);
				Text digit = digitGO.AddComponent<Text>();
				digit.text = i.ToString();
				digit.font = m_digitFont;
				digit.fontSize = m_digitSize;
				digit.color = m_digitColor;
				digit.alignment = TextAnchor.MiddleCenter;
			}
			if (bFix24DigitForHour)
			{
				GameObject digitGO = new GameObject("Digit_24");
				digitGO.AddRectransform(rectTrans);
				Text digit = digitGO.AddComponent<Text>();
				digit.text = "12";
				digit.font = m_digitFont;
				digit.fontSize = m_digitSize;
				digit.color = m_digitColor;
				digit.alignment = TextAnchor.MiddleCenter;
			}
		}

		private void Clean()
		{
			// Iterates backwards so child indexes stay valid while destroying.
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		public void Show(bool _show)
		{
			gameObject.SetActive(_show);
		}
	}
}
