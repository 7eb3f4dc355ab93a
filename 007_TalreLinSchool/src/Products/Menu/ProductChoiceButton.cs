using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Products.Menu
{
    /// <summary>
    /// A button standing for one product: shows its name and tells onClick when pressed.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ProductChoiceButton : MonoBehaviour
    {
        [SerializeField] private Text label;

        public event Action<ProductChoiceButton> onClick;

        public Product Product { get; set; }

        public string Text
        {
            set => label.text = value;
        }

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => onClick?.Invoke(this));
        }
    }
}
