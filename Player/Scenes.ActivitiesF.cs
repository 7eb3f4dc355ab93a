using System.Collections.Generic;
using TalreLin.School.Activities.StatSandbox;
using TalreLin.School.Activities.StatSandbox.Storage;
using TalreLin.School.Activities.StatSandbox.ViewModels;
using TalreLin.School.Activities.StatSandbox.Views;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using TalreLin.School.Activities.Time_MiniGame.PhotoMemory;
using TalreLin.School.Activities.Time_MiniGame.StageSet;
using TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo;
using TalreLin.School.Activities.Time_MiniGame.Utilities;
using TalreLin.School.Activities.Time_MiniGame.View.DateTime;
using TalreLin.School.Activities.Time_MiniGame.View.Photo;
using TalreLin.School.Activities.Time_Sandbox;
using TalreLin.SimpleBuild;
using TMPro;
using UnityStandardAssets.ImageEffects;
using Zenject;
using PickerTimeView = TalreLin.School.Activities.Time_MiniGame.View.DateTime.TimeView;
using TimeView = TalreLin.School.Activities.Time_Sandbox.TimeView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterActivitiesF()
        {
            SceneTable.Register("ScTime_Sandbox", TimeSandbox);
            SceneTable.Register("ScStatSandbox", StatSandbox);
            SceneTable.Register("ScTime_MiniGame", TimeMiniGame);
        }

        /// <summary>A view of the clock's FRAGMENT (a needle or a digit) named NAME under the parent.</summary>
        private static T ClockView<T>(string name, Transform parent, TimeFragmentType fragment) where T : TimeView
        {
            var view = new GameObject(name);
            if (typeof(T) == typeof(DigitView))
                view.AddComponent<Text>();
            else
                view.AddComponent<Image>();
            view.transform.SetParent(parent);
            return Set(view.AddComponent<T>(), "m_TimeFragment", fragment);
        }

        /// <summary>The ring of the dial's FRAGMENT digits (Canvas/Clock/NAME/Digit_N once the sandbox maps them).</summary>
        private static TimeDigitMapper DialDigits(string name, Transform parent, TimeFragmentType fragment)
        {
            var ring = new GameObject(name).AddComponent<RadialLayout>().gameObject.AddComponent<TimeDigitMapper>();
            ring.transform.SetParent(parent);
            return Set(Set(ring, "timeFragment", fragment), "m_digitSize", 40);
        }

        /// <summary>Time: the dial (Canvas/Clock: its hour and minute needles, its hour digits 13 to 24 or 1 to 12 as the config
        /// says, its minute digits), the digital clock (Canvas/Digital/Hour and Minute; a double press on Canvas/Digital switches
        /// 12 and 24 hours), the hour needle's hider (Canvas/HideHour, which also hides the hour digits) and the time buttons
        /// Canvas/ButtonHourPlus, ButtonHourMinus (an hour) and ButtonMinutePlus, ButtonMinuteMinus (five minutes).</summary>
        private static void TimeSandbox(Scene scene)
        {
            var sandbox = SandboxE<TimeSandboxManager>("Gym_Time_Sandbox");
            Transform canvas = System.Array.Find(scene.GetRootGameObjects(), root => root.name == "Canvas").transform;
            var clock = new GameObject("Clock").AddComponent<Image>().transform;
            clock.SetParent(canvas);
            var hourNeedle = ClockView<NeedleView>("HourNeedle", clock, TimeFragmentType.Hour);
            var minuteNeedle = ClockView<NeedleView>("MinuteNeedle", clock, TimeFragmentType.Minute);
            var hourDigits = DialDigits("HourDigits", clock, TimeFragmentType.Hour);
            var minuteDigits = DialDigits("MinuteDigits", clock, TimeFragmentType.Minute);
            var digital = new GameObject("Digital").AddComponent<Image>().gameObject.AddComponent<HiddenTriClic>();
            digital.transform.SetParent(canvas);
            var hour = ClockView<DigitView>("Hour", digital.transform, TimeFragmentType.Hour);
            var minute = ClockView<DigitView>("Minute", digital.transform, TimeFragmentType.Minute);
            Set(sandbox, "m_Views", new System.Collections.Generic.List<TimeView> { hourNeedle, minuteNeedle, hour, minute });
            Set(Set(Set(sandbox, "m_HourDigits", hourDigits), "m_MinuteDigits", minuteDigits), "m_Switch12H", digital);
            var hider = new GameObject("HideHour").AddComponent<Image>().gameObject.AddComponent<NeedleHider>();
            hider.transform.SetParent(canvas);
            Image("Feedback", hider.transform);
            Set(Set(hider, "m_needleLinked", hourNeedle.GetComponent<Image>()), "m_digitMapper", hourDigits);
            foreach (var (name, minutes) in new[] { ("ButtonHourPlus", 60), ("ButtonHourMinus", -60), ("ButtonMinutePlus", 5), ("ButtonMinuteMinus", -5) })
                Button(name, canvas).onClick.AddListener(() => sandbox.AddMinutes(minutes));
        }
    
        /// <summary>A stat button (an image with a StatCustomButton) named NAME under the parent.</summary>
        private static StatCustomButton StatButton(string name, Transform parent)
        {
            var button = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<StatCustomButton>();
            button.transform.SetParent(parent);
            return button;
        }

        /// <summary>A chart NAME under the views (its AddCategoButton and its Content, made of copies of the item).</summary>
        private static StatView StatChart(string name, Transform parent, StatViewModel model, GameObject item, bool percent)
        {
            var view = new GameObject(name).AddComponent<StatView>();
            view.transform.SetParent(parent);
            StatButton("AddCategoButton", view.transform);
            var content = new GameObject("Content").AddComponent<RectTransform>();
            content.SetParent(view.transform);
            return Set(Set(Set(Set(view, "m_ViewModel", model), "m_Content", content), "m_ItemPrefab", item), "m_ShowPercent", percent);
        }

        /// <summary>Stat: the saved snapshots (Stat: its save manager, its palette of four colours, its view model) shown first on
        /// the title panel (Canvas/Title/Snapshots/List: a button per snapshot, then AddNew, which adds one; choosing one opens
        /// the main panel), the main panel's charts (Canvas/Main/Views/Bars: the counts, and Percents: the shares, one at a
        /// time, Canvas/Navigation/ArrowLeft and ArrowRight going round them; each chart's AddCategoButton adds a category,
        /// and each item Content/Item(Clone) has its Value, its Bar and its Plus and Minus), Canvas/Navigation/ButtonBack back
        /// to the title, and the bin Canvas/Bin, in which a snapshot or a category held down a second is deleted.</summary>
        private static void StatSandbox(Scene scene)
        {
            SandboxE<StatSbx>("Gym_Stat_Sandbox");
            Transform canvas = System.Array.Find(scene.GetRootGameObjects(), root => root.name == "Canvas").transform;
            var stat = new GameObject("Stat");
            var saveMgr = stat.AddComponent<StatSaveMgr>();
            var looks = Set(stat.AddComponent<StatLooks>(), "m_LEdgeColor",
                new List<Color32> { new Color32(230, 80, 80, 255), new Color32(80, 160, 230, 255), new Color32(250, 200, 60, 255), new Color32(90, 190, 110, 255) });
            var model = Set(Set(stat.AddComponent<StatViewModel>(), "m_SaveMgr", saveMgr), "m_Looks", looks);

            var prefabs = Prefabs();
            var item = new GameObject("Item").AddComponent<Image>().gameObject.AddComponent<StatBinnable>().gameObject;
            item.transform.SetParent(prefabs.transform);
            Image("Bar", item.transform);
            Label("Value", item.transform);
            StatButton("Plus", item.transform);
            StatButton("Minus", item.transform);
            var snapshot = Button("Snapshot", prefabs.transform).gameObject;
            snapshot.AddComponent<StatBinnable>();
            Label("Label", snapshot.transform);

            var bin = new GameObject("Bin").AddComponent<Image>().gameObject.AddComponent<StatBin>();
            bin.transform.SetParent(canvas);
            bin.gameObject.AddComponent<Button>().onClick.AddListener(bin.ToggleBinMode);
            var title = new GameObject("Title").AddComponent<Image>().transform;
            title.SetParent(canvas);
            var snapshots = new GameObject("Snapshots").AddComponent<StatSaveViewMgr>();
            snapshots.transform.SetParent(title);
            var list = new GameObject("List").AddComponent<RectTransform>();
            list.SetParent(snapshots.transform);
            Button("AddNew", list);
            Set(Set(Set(snapshots, "m_ViewModel", model), "m_SnapshotsParent", list), "m_SnapshotPrefab", snapshot);
            var main = new GameObject("Main").AddComponent<Image>().transform;
            main.SetParent(canvas);
            var views = new GameObject("Views").AddComponent<RectTransform>();
            views.SetParent(main);
            var charts = new[] { StatChart("Bars", views, model, item, false), StatChart("Percents", views, model, item, true) };
            var selector = Set(views.gameObject.AddComponent<StatViewSelector>(), "m_Views", charts);
            Set(Set(Set(bin, "viewsParent", views), "snapshotsParent", list), "pulsateCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.9f)));
            Set(bin, "pulsatePeriod", 1f);
            var navigation = new GameObject("Navigation").AddComponent<RectTransform>();
            navigation.SetParent(canvas);
            Button("ArrowLeft", navigation).onClick.AddListener(selector.Previous);
            Button("ArrowRight", navigation).onClick.AddListener(selector.Next);
            var back = Button("ButtonBack", navigation);
            var titleText = Label("TitleText", canvas);

            var panels = new GameObject("Panels").AddComponent<StatPanelSelector>();
            Set(Set(Set(panels, "homeButton", canvas.Find("ButtonHome").gameObject), "mainPanel", main.gameObject), "titlePanel", title.gameObject);
            Set(Set(Set(Set(panels, "navigation", navigation.gameObject), "bin", bin.gameObject), "title", titleText.gameObject), "selector", selector);
            var chosen = new UnityEngine.Events.UnityEvent();
            chosen.AddListener(bin.CleanBin);
            chosen.AddListener(panels.ToMainPanel);
            Set(snapshots, "m_EvtSnapshotChosen", chosen);
            back.onClick.AddListener(bin.CleanBin);
            back.onClick.AddListener(panels.ToTitlePanel);
        }
    
        /// <summary>A picker's wheel NAME of so many partitions: its handle (NAME/Handle, turned by a drag), its fills, its
        /// arrow and, when labelled, a label per partition NAME/Label0...</summary>
        private static TimeWheelView Wheel(string name, Transform parent, int partitions, bool labelled)
        {
            var wheel = new GameObject(name).AddComponent<RectTransform>().gameObject.AddComponent<TimeWheelView>();
            wheel.transform.SetParent(parent);
            var handle = new GameObject("Handle").AddComponent<Image>().gameObject.AddComponent<TimeWheelHandle>();
            handle.transform.SetParent(wheel.transform);
            for (int i = 0; labelled && i < partitions; i++)
                new GameObject("Label" + i).AddComponent<TextMeshProUGUI>().transform.SetParent(wheel.transform);
            Set(Set(Set(wheel, "fillFront", Image("FillFront", wheel.transform)), "fillBack", Image("FillBack", wheel.transform)), "arrow", Image("Arrow", wheel.transform));
            return Set(Set(wheel, "handle", handle), "partitions", partitions);
        }

        /// <summary>A picker T (Canvas/NAME: its opening button NAME/Button, its wheels' mask NAME/Mask).</summary>
        private static T Picker<T>(string name, Transform canvas) where T : MonoBehaviour
        {
            var picker = new GameObject(name).AddComponent<RectTransform>().gameObject.AddComponent<T>();
            picker.transform.SetParent(canvas);
            Set(picker, "animator", picker.gameObject.AddComponent<Animator>());
            var mask = new GameObject("Mask").AddComponent<Mask>();
            mask.gameObject.AddComponent<CanvasGroup>();
            mask.transform.SetParent(picker.transform);
            return Set(picker, "button", Button("Button", picker.transform));
        }

        /// <summary>Time mini-game, held as its prefab holds it (no controller names it): the game clock (Clock, from the
        /// device's date and time), the stage set (Stage: Hills, House, School, tinted by the sun Stage/Sky/Sun as it goes
        /// round), the date picker (Canvas/Date: day and month wheels, its calendar Canvas/Date/Calendar/Day1...Day31 and the
        /// texts DayOfWeekText, DayText, MonthText, YearText), the time picker (Canvas/Time: hour, minute and second wheels,
        /// values Hours, Minutes, Seconds), the photo camera (Canvas/ButtonCamera opens and closes Canvas/PhotoCamera, whose
        /// Shutter takes a picture through the recorder camera, with its Flash), the stage's scrolling panel (Canvas/Scroll)
        /// and the album of memories (Memories).</summary>
        private static void TimeMiniGame(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            var camera = UnityEngine.Camera.main;
            camera.orthographicSize = 10;
            var chromatic = camera.gameObject.AddComponent<VignetteAndChromaticAberration>();
            chromatic.enabled = false;
            Transform canvas = Canvas();
            HomeButton(canvas);

            var clock = new GameObject("Clock").AddComponent<DateTimeManager>();
            var stage = new GameObject("Stage").AddComponent<StageSetManager>();
            SpriteRenderer Plan(string name) => Sprite(name, stage.transform).GetComponent<SpriteRenderer>();
            Set(Set(Set(stage, "plan1", new List<SpriteRenderer> { Plan("Hills") }), "planMaison", new List<SpriteRenderer> { Plan("House") }),
                "planEcole", new List<SpriteRenderer> { Plan("School") });
            var sky = new GameObject("Sky").AddComponent<SkySunAndMoon>();
            sky.transform.SetParent(stage.transform);
            Set(Set(Set(sky, "m_SpriteSun", Sprite("Sun", sky.transform).GetComponent<SpriteRenderer>()), "m_DateTimeManager", clock), "m_StageSetManager", stage);

            var date = Picker<DateView>("Date", canvas);
            var calendar = new GameObject("Calendar").AddComponent<RectTransform>().gameObject.AddComponent<CalendarView>();
            calendar.transform.SetParent(date.transform);
            var day = Button("Day", Prefabs().transform);
            Label("Text", day.transform);
            Set(calendar, "dayPrefab", day);
            Set(Set(Set(date, "dayOfWeek", Wheel("DayOfWeek", date.transform, 7, true)), "month", Wheel("Month", date.transform, 12, true)), "dayOfMonth", calendar);
            Set(Set(date, "dayOfWeekText", Label("DayOfWeekText", date.transform)), "dayOfMonthText", Label("DayText", date.transform));
            Set(Set(date, "monthText", Label("MonthText", date.transform)), "yearText", Label("YearText", date.transform));
            var time = Picker<PickerTimeView>("Time", canvas);
            Set(Set(Set(time, "hoursWheel", Wheel("HoursWheel", time.transform, 24, false)), "minutesWheel", Wheel("MinutesWheel", time.transform, 60, false)),
                "secondsWheel", Wheel("SecondsWheel", time.transform, 60, false));
            Set(Set(Set(time, "hoursValue", Label("Hours", time.transform)), "minutesValue", Label("Minutes", time.transform)), "secondsValue", Label("Seconds", time.transform));
            var pickers = new GameObject("Pickers").AddComponent<DateTimeViewManager>();
            Set(Set(Set(pickers, "dateTimeManager", clock), "dateView", date), "timeView", time);

            var photoCamera = new GameObject("PhotoCamera").AddComponent<RectTransform>().gameObject.AddComponent<PhotoCamera>();
            photoCamera.transform.SetParent(canvas);
            var visor = new GameObject("Visor").AddComponent<Image>().rectTransform;
            visor.SetParent(photoCamera.transform);
            visor.sizeDelta = new Vector2(300, 300);
            var flash = new GameObject("Flash").AddComponent<CanvasGroup>().gameObject.AddComponent<PhotoFlash>();
            flash.transform.SetParent(photoCamera.transform);
            flash.canvasGroup = flash.GetComponent<CanvasGroup>();
            flash.canvasGroup.alpha = 0;
            var recorder = new GameObject("Recorder").AddComponent<UnityEngine.Camera>().gameObject.AddComponent<ScreenRecorder>();
            recorder.transform.SetParent(photoCamera.transform);
            recorder.gameObject.SetActive(false);
            Set(Set(Set(Set(photoCamera, "visor", visor), "pictureButton", Button("Shutter", photoCamera.transform)), "flash", flash), "recorder", recorder);
            var scrolling = new GameObject("Scroll").AddComponent<Image>().gameObject.AddComponent<Scrolling>();
            scrolling.transform.SetParent(canvas);
            scrolling.transform.SetAsFirstSibling();
            Set(scrolling, "stage", stage.transform);
            var effects = Set(new GameObject("ImageEffects").AddComponent<ImageEffectManager>(), "chromatic", chromatic);
            var cameraView = new GameObject("PhotoCameraView").AddComponent<PhotoCameraViewManager>();
            var memories = new GameObject("Memories").AddComponent<PhotoMemoryManager>();
            Set(Set(Set(memories, "dateTimeManager", clock), "photoCameraManager", cameraView), "photoMemoryAlbum", Resources.Load<PhotoMemoryAlbum>("TimeMiniGame/PhotoMemoryAlbum"));
            Set(Set(Set(Set(cameraView, "dateTimeManager", clock), "dateTimeViewManager", pickers), "photoMemoryManager", memories), "photoCamera", photoCamera);
            Set(Set(Set(Set(cameraView, "photoCameraButton", Button("ButtonCamera", canvas)), "objectiveCamera", camera), "scrolling", scrolling), "imageEffectManager", effects);
            Set(Set(cameraView, "pauseTimeInPhotoCameraMode", true), "disableScrollingInPhotoCameraMode", true);
        }
    }
}
