/*
 * Shows one time value as text. It hands SetDigit out as the value-change handler, which can fold
 * hours into 12-hour form, rounds with the replaceable Round delegate and formats with
 * m_CSharpFormater.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Time_Sandbox{
    
    [RequireComponent(typeof(Text))]
    public class DigitView : TimeView
    {
        public delegate int RounderType(float i);

        [SerializeField] private string m_CSharpFormater = "D2";
        public RounderType Round = (v) => (int)v;

        private Text m_digitText;
        private bool m_force12H = false;

        private void Awake()
        {
            m_digitText = this.GetComponent<Text>();
        }

        public override TimeMgrWithEvent.EventType GetChangeValueFunction()
        {
            return SetDigit;
        }

        private void SetDigit(float _newValue)
        {
            // In 12-hour mode, 12.5 becomes 0.5 and the default Round truncates it to 0, which the
            // Hour fragment shows as 12. With "D2", 7 shows as "07".
            if(m_force12H && _newValue > 12)
            {
				_newValue = _newValue - 12;
            }
			int valueInt = Round(_newValue);

			if (m_force12H && TimeFragment == TimeFragmentType.Hour && valueInt == 0)
			{
				valueInt = 12;
			}
            m_digitText.text = valueInt.ToString(m_CSharpFormater);
        }

        public void Toggle12H()
        {
            m_force12H = !m_force12H;
        }

        public void Set12HoursMode(bool is_12h)
        {
            m_force12H = is_12h;
        }
    }
}
