/*
 * Makes a TextMeshPro label the inverse of a view: the text is fully transparent while the view is
 * visible and opaque while it is hidden. The alpha is reapplied on every OnVisibleChange, as well
 * as at Awake, OnEnable and Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionTextAlphaController : MonoBehaviour
    {
        [SerializeField] private valrovia.ViewSystem.View view;
        [SerializeField] private TextMeshPro text;

        void Awake()
        {
            view.OnVisibleChange += OnVisibleStateChange;
            OnVisibleStateChange(view);
        }

        void Start()
        {
            OnVisibleStateChange(view);
        }
        
        void OnEnable()
        {
            OnVisibleStateChange(view);
        }
        
        private void OnVisibleStateChange(IView view)
        {
            // Only the alpha channel changes; the text's red, green and blue stay as they were.
            var color = text.color;
            color.a = view.Visible ? 0f : 1f;
            text.color = color;
        }

        void OnDestroy()
        {
            if (view)
            {
                view.OnVisibleChange -= OnVisibleStateChange;
            }
        }
    }
}
