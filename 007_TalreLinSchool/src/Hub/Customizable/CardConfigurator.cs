/*
 * Exposes a hub card's serialized UI widgets as properties, so screen builders fill in the icon,
 * texts and star count by assigning them, and each getter reads back from the same widget. Stars
 * keeps the assigned number and activates that many star objects from the front of the array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Customizable
{
    /// <summary>
    /// Shows what a hub card is given: its icon, name, description, overlay text and stars (as many star objects shown;
    /// none for -1).
    /// </summary>
    public class CardConfigurator : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text nameText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text overlayText;
        [SerializeField] private GameObject[] stars = new GameObject[0];

        private int starCount;

        public Sprite Icon
        {
            get => icon.sprite;
            set => icon.sprite = value;
        }

        public int Stars
        {
            get => starCount;
            set
            {
                starCount = value;
                for (int i = 0; i < stars.Length; i++)
                {
                    // With value 2 and four star objects, objects 0 and 1 show and 2 and 3 hide. A
                    // value of -1 or 0 hides them all, and a value above the array length shows
                    // every one while starCount keeps the full number.
                    stars[i].SetActive(i < value);
                }
            }
        }

        public string Name
        {
            get => nameText.text;
            set => nameText.text = value;
        }

        public string Description
        {
            get => descriptionText.text;
            set => descriptionText.text = value;
        }

        public string OverlayText
        {
            get => overlayText.text;
            set => overlayText.text = value;
        }
    }
}
