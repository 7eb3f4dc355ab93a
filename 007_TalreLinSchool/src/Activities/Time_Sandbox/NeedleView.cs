/*
 * Turns a time value into a needle rotation. Awake sets degrees per unit from a fixed range for
 * hours, months, minutes and seconds. A Day needle takes its range from whichever day-count
 * handler last fired.
 */
using UnityEngine;
namespace TalreLin.School.Activities.Time_Sandbox{
    public class NeedleView : TimeView
    {
        private float m_toDeg;

        private void Awake()
        {
            switch (TimeFragment) 
            {
                case TimeFragmentType.Hour:     
                case TimeFragmentType.Month: 
                    this.SetMaxValue( 12 ); 
                    break;
                case TimeFragmentType.Minute:   
                case TimeFragmentType.Second:   
                    this.SetMaxValue( 60 ); 
                    break;
            }
        }   

        public override TimeMgrWithEvent.EventType GetChangeValueFunction() 
        {
            return SetNeedlePosition;
        }
        public override TimeMgrWithEvent.EventType GetChangeDayNumberInYearFunction() 
        {
            switch (TimeFragment) 
            {
                case TimeFragmentType.Day:  return SetMaxValue;
            }
            return base.GetChangeDayNumberInYearFunction();
        }
        public override TimeMgrWithEvent.EventType GetChangeDayNumberInMonthFunction() 
        {
            switch (TimeFragment) 
            {
                case TimeFragmentType.Day:  return SetMaxValue;
            }
            return base.GetChangeDayNumberInMonthFunction();
        }

        private void SetMaxValue(float _maxValue)
        {
            // A range of 12 gives 30 degrees per unit and 60 gives 6. A Day needle that has had no
            // day-count call keeps 0 and stays unrotated.
            m_toDeg = 360f / _maxValue;
        }

        private void SetNeedlePosition(float _newValue)
        {
            // The negative z angle turns the needle clockwise, so 15 minutes at 6 degrees each
            // gives -90 degrees.
            transform.localRotation = Quaternion.Euler(0,0,-_newValue * m_toDeg);
        }
    }
}
