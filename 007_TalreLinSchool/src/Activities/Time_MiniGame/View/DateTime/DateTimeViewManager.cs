using TalreLin.School.Activities.Time_MiniGame.DateTime;
using UnityEngine;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    /// <summary>
    /// Joins the date and time pickers to the game clock: they show the clock each frame; while the child turns a
    /// wheel or picks a day the clock is paused and set to what is picked. A picker's button opens it, closing the
    /// other. Hiding (while the photo camera is open) hides both pickers.
    /// </summary>
    public class DateTimeViewManager : MonoBehaviour
    {
        [SerializeField]
        private DateTimeManager dateTimeManager;

        [SerializeField]
        private DateView dateView;

        [SerializeField]
        private TimeView timeView;

        private void Start()
        {
            dateView.DateTimeChangeStart += OnChangeStart;
            dateView.DateTimeChange += OnChange;
            dateView.DateTimeChangeEnd += OnChangeEnd;
            timeView.DateTimeChangeStart += OnChangeStart;
            timeView.DateTimeChange += OnChange;
            timeView.DateTimeChangeEnd += OnChangeEnd;

            dateView.Button.onClick.AddListener(() => Open(!dateView.IsOpened(), false));
            timeView.Button.onClick.AddListener(() => Open(false, !timeView.IsOpened()));
        }

        private void Update()
        {
            System.DateTime dt = dateTimeManager.GetDateTime();
            dateView.SetDateTime(dt);
            timeView.SetDateTime(dt);
        }

        public void Hide()
        {
            dateView.gameObject.SetActive(false);
            timeView.gameObject.SetActive(false);
        }

        public void Unhide()
        {
            dateView.gameObject.SetActive(true);
            timeView.gameObject.SetActive(true);
        }

        private void Open(bool date, bool time)
        {
            if (date) dateView.Open(); else dateView.Close();
            if (time) timeView.Open(); else timeView.Close();
        }

        private void OnChangeStart(System.DateTime dt)
        {
            dateTimeManager.PushPause();
        }

        private void OnChange(System.DateTime dt)
        {
            dateTimeManager.SetDateTime(dt);
        }

        private void OnChangeEnd(System.DateTime dt)
        {
            dateTimeManager.PopPause();
        }
    }
}
