using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Mission_Quiz
{
    /// <summary>
    /// One answer of a mission question: its text or picture, toggled on and off by a click, which tells of its
    /// index in the question's answers (its name: Answer0, Answer1...) and whether it is now selected.
    /// </summary>
    public class MissionAnswerButton : MonoBehaviour
    {
        [SerializeField]
        private Button button;
        [SerializeField]
        private Text text;
        [SerializeField]
        private Image image;
        [SerializeField]
        private GameObject selectedMark;

        private int index;
        private bool selected;

        public event Action<int, bool> onSelectedAnswer;

        public void Compute(string _text, Sprite _sprite, int _index)
        {
            index = _index;
            name = "Answer" + _index;
            text.text = _text;
            image.sprite = _sprite;
            image.gameObject.SetActive(_sprite != null);
            SetSelectState(false);
            button.onClick.AddListener(Toggle);
        }

        void Toggle()
        {
            SetSelectState(!selected);
            onSelectedAnswer?.Invoke(index, selected);
        }

        public void SetSelectState(bool _selected)
        {
            selected = _selected;
            selectedMark.SetActive(_selected);
        }
    }
}
