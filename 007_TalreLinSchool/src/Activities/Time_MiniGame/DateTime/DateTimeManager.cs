/*
 * Keeps an in-game clock that starts at the system's local time and advances by each frame's
 * elapsed time, unless it is paused or briefly frozen. Other code reaches it through the static
 * instance that Awake sets. SetDateTime both sets the clock and freezes it for half a second, so
 * the new value holds before ticking resumes. Pausing is counted, so every PushPause needs a
 * matching PopPause before the clock runs again. An optional debug GUI shows the date parts and
 * steps them with held buttons.
 */
namespace TalreLin.School.Activities.Time_MiniGame.DateTime {
    using UnityEngine;

    public class DateTimeManager : MonoBehaviour {
        /// <summary>
        /// Set in Awake. The last component to wake overwrites it, and GetInstance returns null
        /// until one has woken.
        /// </summary>
        private static DateTimeManager instance;

        public static DateTimeManager GetInstance() {
            return DateTimeManager.instance;
        }

        private System.DateTime dateTime;

        /// <summary>
        /// Starts before time zero with a zero duration, so IsFreezed is false from the first
        /// frame, since -3 + 0 is below any Time.time.
        /// </summary>
        private float freezeStartTime = -3f;
        private float freezeDuration;

        private int pauseStack = 0;

        [SerializeField]
        private bool paused;
        public bool Paused {
            get {
                return paused;
            }
            private set {
                paused = value;
            }
        }

        [SerializeField, Header("Debug Options")]
        private bool showDebugGUI = false;

        [SerializeField]
        private int slowDownGUI = 4;

        private void Awake() {
            DateTimeManager.instance = this;
        }

        private void Start() {
            // Until Start runs, dateTime holds its default value, midnight of January 1, year 1.
            this.dateTime = System.DateTime.Now;

            this.useGUILayout = !showDebugGUI;
        }

        private void Update() {
            if (!this.paused) {
                if (!this.IsFreezed()) {
                    // Milliseconds are rounded each frame, so a 0.0167 s frame adds 17 ms. The
                    // clock therefore drifts slightly from real time, and it follows
                    // Time.timeScale through deltaTime.
                    this.dateTime += new System.TimeSpan(0, 0, 0, 0, Mathf.RoundToInt(Time.deltaTime * 1000));
                }
            }
        }

        public System.DateTime GetDateTime() {
            return dateTime;
        }

        public void SetDateTime(System.DateTime dt) {
            this.dateTime = dt;
            this.Freeze();
        }

        public void Freeze(float duration = 0.5f) {
            this.freezeStartTime = Time.time;
            this.freezeDuration = duration;
        }

        public bool IsFreezed() {
            // The end is inclusive: Freeze(0.5f) at Time.time 10 keeps the clock still through
            // Time.time 10.5.
            return Time.time <= this.freezeStartTime + this.freezeDuration;
        }

        private void OnGUI() {
            if (!showDebugGUI) return;

            // Cycles through 0 to 7, one step per OnGUI call, and the held buttons below act only
            // on 0. A held button therefore steps once per eight calls, and OnGUI can run several
            // times per frame, once per GUI event.
            this.slowDownGUI = ++this.slowDownGUI % 8;

            var x1 = 20;
            var y = 410;
            var width = 60;
            var height = 20;
            var buttonWidth = 15;

            /* Year */
            var new_year = GUI.TextArea(new Rect(x1, y, width, height), this.dateTime.Year.ToString());
            var x2 = x1 + width;
            var new_month = GUI.TextArea(new Rect(x2, y, width, height), this.dateTime.Month.ToString());
            var x3 = x2 + width;
            var new_day = GUI.TextArea(new Rect(x3, y, width, height), this.dateTime.Day.ToString());
            var x4 = x3 + width;
            var new_day_of_week = GUI.TextArea(new Rect(x4, y, width, height), this.dateTime.DayOfWeek.ToString());

            // While held, '<' adds one day and '>' removes one. The hour, minute and second pairs
            // below follow the same pattern for their own unit.
            if (GUI.RepeatButton(new Rect(x4 + 10, y + height + 5, buttonWidth, buttonWidth), "<")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(1, 0, 0, 0, 0);
                }
            }
            if (GUI.RepeatButton(new Rect(x4 + width - buttonWidth - 10, y + height + 5, buttonWidth, buttonWidth), ">")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(-1, 0, 0, 0, 0);
                }
            }

            /* Hour */
            var x5 = x4 + width;
            var new_hour = GUI.TextArea(new Rect(x5, y, width, height), this.dateTime.Hour.ToString() + "h");

            if (GUI.RepeatButton(new Rect(x5 + 10, y + height + 5, buttonWidth, buttonWidth), "<")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, 1, 0, 0, 0);
                }
            }
            if (GUI.RepeatButton(new Rect(x5 + width - buttonWidth - 10, y + height + 5, buttonWidth, buttonWidth), ">")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, -1, 0, 0, 0);
                }
            }

            /* Minute */
            var x6 = x5 + width;
            var new_minute = GUI.TextArea(new Rect(x6, y, width, height), this.dateTime.Minute.ToString() + "mn");

            if (GUI.RepeatButton(new Rect(x6 + 10, y + height + 5, buttonWidth, buttonWidth), "<")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, 0, 1, 0, 0);
                }
            }
            if (GUI.RepeatButton(new Rect(x6 + width - buttonWidth - 10, y + height + 5, buttonWidth, buttonWidth), ">")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, 0, -1, 0, 0);
                }
            }

            /* Second */
            var x7 = x6 + width;
            var new_second = GUI.TextArea(new Rect(x7, y, width, height), this.dateTime.Second.ToString() + "sec");

            if (GUI.RepeatButton(new Rect(x7 + 10, y + height + 5, buttonWidth, buttonWidth), "<")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, 0, 0, 1, 0);
                }
            }
            if (GUI.RepeatButton(new Rect(x7 + width - buttonWidth - 10, y + height + 5, buttonWidth, buttonWidth), ">")) {
                if (this.slowDownGUI == 0) {
                    this.dateTime += new System.TimeSpan(0, 0, 0, -1, 0);
                }
            }
        }

        public void PushPause() {
            this.pauseStack++;
            this.paused = true;
        }
        public void PopPause() {
            this.pauseStack--;
            // Clamped so extra pops cannot drive the count negative. After two pushes, one pop
            // leaves the clock paused and the second pop resumes it.
            this.pauseStack = this.pauseStack < 0 ? 0 : this.pauseStack;

            if (this.pauseStack == 0) {
                this.paused = false;
            }
        }
    }
}
