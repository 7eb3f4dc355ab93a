using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    /// <summary>
    /// The month's days as buttons (the day children Day1 to Day31, the ones past the day count hidden); a pressed day
    /// becomes the chosen one, marked by its colour, and is reported as a change start, a change and a change end.
    /// </summary>
    public class CalendarView : MonoBehaviour
    {
        public Action<int> DayChangeStart;
        public Action<int> DayChange;
        public Action<int> DayChangeEnd;

        [SerializeField]
        private Button dayPrefab;

        [SerializeField]
        private Color dayColor = Color.white;

        [SerializeField]
        private Color chosenColor = Color.yellow;

        private int day;

        private void Awake()
        {
            for (int d = 1; d <= 31; d++)
            {
                int pressed = d;
                Button button = Instantiate(dayPrefab, transform);
                button.name = "Day" + d;
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<Text>().text = d.ToString();
                button.onClick.AddListener(() => OnDayPressed(pressed));
            }
        }

        public void SetDayCount(int count)
        {
            for (int d = 1; d <= 31; d++)
            {
                transform.Find("Day" + d).gameObject.SetActive(d <= count);
            }
        }

        public void SetDay(int day)
        {
            this.day = day;
            for (int d = 1; d <= 31; d++)
            {
                transform.Find("Day" + d).GetComponent<Image>().color = d == day ? chosenColor : dayColor;
            }
        }

        private void OnDayPressed(int pressed)
        {
            DayChangeStart?.Invoke(day);
            SetDay(pressed);
            DayChange?.Invoke(pressed);
            DayChangeEnd?.Invoke(pressed);
        }
    }
}
