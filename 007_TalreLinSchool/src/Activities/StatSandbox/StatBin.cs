/*
 * Runs a toggled "bin mode" for the statistics sandbox. Each toggle flips a shared flag and fans
 * it out to every StatView under viewsParent, the snapshot panel's StatSaveViewMgr and the add
 * buttons, which stay disabled while the mode is on. While the mode is on, Update pulses this
 * object's scale along a curve.
 */
using TalreLin.School.Activities.StatSandbox.Tools;
using TalreLin.School.Activities.StatSandbox.Views;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalreLin.School.Activities.StatSandbox
{
    public class StatBin : MonoBehaviour
    {
        [SerializeField] StatView[] TView;
        [SerializeField] AnimationCurve pulsateCurve;
        [SerializeField] float pulsatePeriod;
        bool on;
        [SerializeField] RectTransform viewsParent;
        [SerializeField] RectTransform snapshotsParent;
        float timer;
        RectTransform thisRT;

        void Start()
        {
            // Replaces whatever was serialized in TView with the StatViews found under viewsParent
            // at startup, so later toggles reach exactly those views.
            TView = viewsParent.GetComponentsInChildren<StatView>();
            thisRT = transform as RectTransform;
        }

        public void ToggleBinMode()
        {
            on = !on;

            // Resetting timer starts the pulse at curve time 0. Turning off restores scale 1 here
            // because Update stops writing the scale once the flag is false.
            if (on) timer = Time.time;
            else thisRT.localScale = Vector3.one;

            foreach (var child in TView)
            {
                child.SetBinMode(on);

                var temp = child.transform.FindInChildren("AddCategoButton", TransformExtension.SearchType.Direct);

                if (temp)
                {
                    temp.GetComponent<StatCustomButton>().interactable = !on;
                }
            }

            // The AddNew entry may carry either a StatCustomButton or a plain Button, so the
            // custom one is tried first.
            if (snapshotsParent.Find("AddNew").GetComponent<StatCustomButton>() != null)
            {
                snapshotsParent.Find("AddNew").GetComponent<StatCustomButton>().interactable = !on;
            }
            else
            {
                snapshotsParent.Find("AddNew").GetComponent<Button>().interactable = !on;
            }
            snapshotsParent.parent.GetComponent<StatSaveViewMgr>().SetBinMode(on);
        }

        public void CleanBin()
        {
            // Only switches off. Calling this while already off does nothing, unlike a direct
            // toggle.
            if (on) ToggleBinMode();
        }

        private void Update()
        {
            if (on)
            {
                // Elapsed time is expressed in periods: with pulsatePeriod 2 and 1 s since the
                // toggle, the curve is sampled at 0.5.
                float value = (Time.time - timer) / pulsatePeriod;
                thisRT.localScale = Vector3.one * pulsateCurve.Evaluate(value);
            }
        }
    }
}
