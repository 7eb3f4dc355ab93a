using System.Collections.Generic;
using TalreLin.School.Activities.StatSandbox.ObjectData;
using TalreLin.School.Activities.StatSandbox.ViewModels;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.StatSandbox.Views
{
    /// <summary>
    /// One chart of the current snapshot: an item per category, copied from the item prefab into the content (its Bar
    /// coloured and as high as the category against the largest, its Value the count or the percent, its Plus and Minus
    /// buttons, held to repeat). The AddCategoButton child adds a category. In bin mode a category held down is deleted.
    /// An inactive chart is not armed.
    /// </summary>
    public class StatView : MonoBehaviour
    {
        [Inject] IInstantiator instantiator;
        [SerializeField] StatViewModel m_ViewModel;
        [SerializeField] RectTransform m_Content;
        [SerializeField] GameObject m_ItemPrefab;
        [SerializeField] bool m_ShowPercent;
        [SerializeField] float m_BarHeight = 300;
        bool m_BinMode;

        void Awake()
        {
            m_ViewModel.Changed += Refresh;
            transform.Find("AddCategoButton").GetComponent<StatCustomButton>().onClick.AddListener(m_ViewModel.AddCategory);
        }

        void OnDestroy()
        {
            m_ViewModel.Changed -= Refresh;
        }

        public void Refresh()
        {
            List<StatCategory> categories = m_ViewModel.Categories;
            while (m_Content.childCount > categories.Count)
            {
                Transform last = m_Content.GetChild(m_Content.childCount - 1);
                last.SetParent(null);
                Destroy(last.gameObject);
            }
            while (m_Content.childCount < categories.Count)
            {
                AddItem();
            }
            for (int i = 0; i < categories.Count; i++)
            {
                Transform item = m_Content.GetChild(i);
                Image bar = item.Find("Bar").GetComponent<Image>();
                bar.color = categories[i].Color;
                bar.rectTransform.sizeDelta = new Vector2(bar.rectTransform.sizeDelta.x, m_BarHeight * categories[i].Share);
                item.Find("Value").GetComponent<Text>().text = m_ShowPercent
                    ? Mathf.RoundToInt(categories[i].Percent * 100) + "%"
                    : categories[i].Data.ToString();
            }
        }

        public void SetBinMode(bool on)
        {
            m_BinMode = on;
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Transform item in m_Content)
            {
                StatBinnable binnable = item.GetComponent<StatBinnable>();
                if (on)
                {
                    binnable.Callback = m_ViewModel.RemoveCategory;
                }
                else
                {
                    binnable.Clean();
                }
            }
        }

        private void AddItem()
        {
            Transform item = instantiator.InstantiatePrefab(m_ItemPrefab, m_Content).transform;
            item.gameObject.SetActive(true);
            StatCustomButton plus = item.Find("Plus").GetComponent<StatCustomButton>();
            plus.onClick.AddListener(() => m_ViewModel.Increment(item.GetSiblingIndex()));
            plus.onHover.AddListener(() => m_ViewModel.Increment(item.GetSiblingIndex()));
            StatCustomButton minus = item.Find("Minus").GetComponent<StatCustomButton>();
            minus.onClick.AddListener(() => m_ViewModel.Decrement(item.GetSiblingIndex()));
            minus.onHover.AddListener(() => m_ViewModel.Decrement(item.GetSiblingIndex()));
        }
    }
}
