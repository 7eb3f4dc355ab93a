/*
 * Drives a game screen's UI: a score label, a row of car icons used as a countdown, a number line
 * showing multiples of the current table, day/night and reminder animator triggers, and a
 * color-cycling completion text. InitUI resets the score, the icons and any running coroutines.
 * CreateNumberLineNumbers builds the multiples and must run before SetupNumberLine or the feedback
 * methods, because those read numberLineList without a null check. isNight is written by
 * PlayDayNightAnimation and read by SetCarCount, so the day/night trigger should be set before
 * icons are created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Zenject;

namespace VALROVIA.MultWario.SuperPolice
{
    public class SuperPolice_UI : MonoBehaviour
    {
        [Inject]
        DiContainer injector;

        [SerializeField]
        Animator myAnimator;

        [SerializeField]
        Animator remindAnimator;

        /// <summary>
        /// True after any trigger other than "day"; only icons created while it is true get dimmed.
        /// </summary>
        bool isNight;

        List<GameObject> carCountCarList = new List<GameObject>();

        [SerializeField]
        GameObject p_GameComplete;

        [SerializeField]
        Text text_TableNumber;
        [SerializeField]
        GameObject playerUI;

        [SerializeField]
        GameObject p_carCountCar;
        [SerializeField]
        Transform carCountGroup;
        [SerializeField]
        Transform numberLineGroup;
        [SerializeField]
        Transform wantedNumbersGroup;
        [SerializeField]
        GameObject p_numberLineNumber;

        /// <summary>
        /// One object per multiplier, where index i shows table × (i+1); null until
        /// CreateNumberLineNumbers first builds it.
        /// </summary>
        GameObject[] numberLineList;

        int myScore;
        [SerializeField]
        Text textScore;

        [SerializeField]
        AudioClip auNewsFlashSwoosh;

        /// <summary>
        /// Starts at 0, so a first call to CreateNumberLineNumbers with 0 returns early and leaves
        /// numberLineList null.
        /// </summary>
        int oldTableNumber;

        float numberLineWidth;


        /// <summary>
        /// ポリス用のUIを初期化
        /// </summary>
        public void InitUI()
        {
            // Cancels pending number-line and color-cycling coroutines so they stop acting on the
            // reset UI.
            StopAllCoroutines();

            PlayDayNightAnimation("day");
            PlayRemindAnimation("idle");

            myScore = 0;
            // The score is shown with a trailing "x", so 3 becomes "3x".
            textScore.text = myScore.ToString() + "x";

            if (carCountCarList != null)
            {
                foreach (var car in carCountCarList)
                {
                    Destroy(car);
                }
            }
            carCountCarList.Clear();
        }

        /// <summary>
        /// 問題をテーブルの数でUI表示する関数
        /// </summary>
        /// <param name="num">表示する数</param>
        public void SetTableNumber(int num)
        {
            text_TableNumber.text = num.ToString();
        }

        /// <summary>
        /// ポリスの時間UIのオン/オフ
        /// </summary>
        public void ShowHideUI(bool b)
        {
            playerUI.gameObject.SetActive(b);
        }

        public void SetCarCount(int count)
        {
            // Rebuilds the row from scratch, so calling it twice with the same count does not
            // double the icons.
            if (carCountCarList.Count > 0)
            {
                foreach (var car in carCountCarList)
                {
                    Destroy(car);
                }
                carCountCarList.Clear();
            }

            for (int i = 0; i < count; i++)
            {
                var go = Instantiate(p_carCountCar);
                go.transform.SetParent(carCountGroup, false);
                // Icons sit 35 units apart, so 4 cars land at x = 0, 35, 70 and 105.
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(35*i, 0);

                // At night, each new icon's images and particle start color are dimmed to a 0.9
                // gray.
                if (isNight)
                {
                    foreach(var image in go.GetComponentsInChildren<Image>())
                    {
                        image.color = new Color(0.9f, 0.9f, 0.9f);
                    }
                    var mainModule = go.GetComponentInChildren<ParticleSystem>().main;
                    mainModule.startColor = new Color(0.9f, 0.9f, 0.9f);
                }
                carCountCarList.Add(go);
            }
        }

        public bool ReducePoliceCarCount()
        {
            // Returns false when no icons are left, so the caller can tell the counter has run
            // out.
            if (carCountCarList.Count <= 0)
            {
                return false;
            }

            // Removes the last icon added. Its images are hidden at once and its particle effect
            // plays, and the object is destroyed 0.3 s later. It leaves the list immediately, so
            // the next call takes the icon before it.
            var go = carCountCarList[carCountCarList.Count - 1];
            foreach (var image in go.GetComponentsInChildren<Image>())
            {
                image.enabled = false;
            }
            go.GetComponentInChildren<ParticleSystem>().Play();
            Destroy(go, 0.3f);

            carCountCarList.RemoveAt(carCountCarList.Count - 1);

            return true;
        }

        public void CreateNumberLineNumbers(int num)
        {
            // The same table number keeps the existing objects and skips the rebuild.
            if (oldTableNumber == num)
            {
                return;
            }

            oldTableNumber = num;

            if (numberLineList != null)
            {
                foreach (var number in numberLineList)
                {
                    Destroy(number);
                }
            }

            // For example, table 3 with a MaxMultiplier of 10 gives labels 3, 6, … 30.
            numberLineList = new GameObject[MultWario_Manager.MaxMultiplier];
            for (int i = 0; i < MultWario_Manager.MaxMultiplier; i++)
            {
                // Instantiated through the Zenject container so the prefab's [Inject] members are
                // filled.
                GameObject numberLineNumber = injector.InstantiatePrefab(p_numberLineNumber);
                numberLineNumber.transform.SetParent(numberLineGroup, false);
                numberLineNumber.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                numberLineNumber.GetComponent<SuperPolice_NumberLineNum>().SetNumberTextNumber(oldTableNumber * (i+1));

                numberLineList[i] = numberLineNumber;
            }

            // Every number starts hidden, and SetupNumberLine reveals a range of them.
            for(int i=0;i<MultWario_Manager.MaxMultiplier;i++)
            {
                numberLineList[i].SetActive(false);
            }
        }

        public void SetupNumberLine(int _startMult, int _endMult, bool hideNum = false, bool ShowInCenter = false)
        {
            // Runs as a coroutine on this component, so InitUI's StopAllCoroutines cancels it.
            StartCoroutine(SetupNumberLineCoroutine(_startMult, _endMult, hideNum, ShowInCenter));
        }

        IEnumerator SetupNumberLineCoroutine(int _startMult, int _endMult, bool hideNum, bool ShowInCenter)
        {
            // _startMult is 1-based and _endMult is an exclusive upper index after this step. For
            // example, (2, 5) shows indices 1 to 4, which are the multiples 2× to 5×.
            _startMult--;

            foreach (var number in numberLineList)
            {
                number.SetActive(false);
            }

            if (ShowInCenter)
            {
                // Waits for the centered intro, including its 3 s pause, before laying out the
                // line.
                yield return StartCoroutine(ShowNumberInCenterCoroutine(_startMult, _endMult));
            }

            // Centers the row of items spaced 65 apart. With 4 items, 32 + (-260)/2 = -98, giving
            // x = -98, -33, 32 and 97.
            int numberLineStartPos = 32 + -65*(_endMult - _startMult)/2 ;
            for (int i = _startMult; i < _endMult; i++)
            {
                var number = numberLineList[i];
                number.SetActive(true);

                if (ShowInCenter)
                {
                    MultWario_SoundManager.PlaySoundInTarget(number, MultWario_SoundManager.Sources.Au_Swoosh2);
                }

                number.transform.SetParent(numberLineGroup);
                // Each number moves to its slot, offset 65 × its position from the start.
                number.GetComponent<SuperPolice_NumberLineNum>().SetNewPosition(numberLineStartPos + 65 * (i-_startMult), 0 , 1300);
                number.GetComponent<SuperPolice_NumberLineNum>().SetNewScale(0.45f, 4f);
                number.transform.eulerAngles = new Vector3(0, 0, 5);
                // The 0.1 s gap makes the numbers arrive one after another.
                yield return new WaitForSeconds(0.1f);

                if (hideNum)
                {
                    // The label is cleared only after the number has been shown and placed.
                    number.GetComponent<SuperPolice_NumberLineNum>().SetNumberTextNumber(null);
                }
            }
        }

        IEnumerator ShowNumberInCenterCoroutine(int _startMult, int _endMult)
        {
            for (int i = _startMult; i < _endMult; i++)
            {
                var number = numberLineList[i];
                number.SetActive(true);
                number.transform.SetParent(wantedNumbersGroup);
                // Spreads the numbers evenly from -220 to 220; 5 numbers give a gap of 440 / 4 =
                // 110.
                float dist = 440f / (_endMult - _startMult - 1);
                number.GetComponent<SuperPolice_NumberLineNum>().InitPosition(new Vector2(-220 + dist * (i-_startMult), 0));
                number.transform.localScale = new Vector2(1, 1);
                number.transform.eulerAngles = Vector3.zero;
            }

            PlayRemindAnimation("new_sequence");

            MultWario_SoundManager.PlayASound(0, auNewsFlashSwoosh);

            // Holds for 3 s so the intro stays on screen before the caller continues.
            yield return new WaitForSeconds(3f);
        }

        public void PlayMissNumberFeedback(int num)
        {
            // Searches every number-line object, hidden ones included, and takes the first whose
            // number matches; an unmatched number does nothing.
            var go = numberLineList.Where(n => n.GetComponent<SuperPolice_NumberLineNum>().GetNumber() == num).FirstOrDefault();

            if (go == null)
            {
                return;
            }

            go.GetComponent<SuperPolice_NumberLineNum>().PlayAnimation("miss");
        }

        public void PlayCorrectNumberFeedback(int num)
        {
            // Uses the same lookup as the miss feedback and plays "complete" instead.
            var go = numberLineList.Where(n => n.GetComponent<SuperPolice_NumberLineNum>().GetNumber() == num).FirstOrDefault();

            if (go == null)
            {
                return;
            }

            go.GetComponent<SuperPolice_NumberLineNum>().PlayAnimation("complete");
        }

        public void AddScore(int score)
        {
            myScore += score;

            textScore.text = myScore.ToString() + "x";
        }

        public void PlayDayNightAnimation(string trigger)
        {
            myAnimator.SetTrigger(trigger);

            // Every trigger except "day" counts as night, which changes how SetCarCount colors new
            // icons.
            isNight = (trigger != "day");
        }

        public void PlayRemindAnimation(string trigger)
        {
            remindAnimator.SetTrigger(trigger);
        }

        public void GameComplete()
        {
            PlayRemindAnimation("win");
            // The color cycling lasts until p_GameComplete is deactivated or StopAllCoroutines
            // runs.
            StartCoroutine(GameCompleteColorCrorou(p_GameComplete.GetComponentInChildren<Text>()));
        }

        IEnumerator GameCompleteColorCrorou(Text text)
        {
            // Every 0.15 s the text gets a random hue and saturation at full brightness. The
            // active check happens before each wait, so one more recolor can follow after the
            // panel is deactivated.
            while (p_GameComplete.active)
            {
                yield return new WaitForSeconds(0.15f);

                text.color = Random.ColorHSV(0, 1, 0, 1, 1, 1);
            }
        }
    }

}
