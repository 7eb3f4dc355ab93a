/*
 * Swaps a serialized item (a sprite, for the subclass here) when the UI locale changes, by polling
 * the injected locale manager every frame. Start applies the current UI culture once; Update
 * converts the manager's current UI locale to a CultureInfo and hands it to Compute_LL, which
 * calls SetLanguage_LL only when that culture differs from the remembered one. SetLanguage_LL
 * stores the culture, passes the item to the overridable Refresh, then raises the C# action and
 * the UnityEvent with the same item.
 */
using System;
using System.Globalization;
using UnityEngine;
using Zenject;
using VALROVIA.Glocalization;
using UnityEngine.Events;

namespace TalreLin.School.Localization.AutoLangage
{
    public class AutoLanguageBase<T> : MonoBehaviour
    {
        [Inject]
        protected LocaleManager m_LocaleManager = null;
        protected CultureInfo m_CurrentCulture = null; //Remenber my last Culture

        [SerializeField]
        protected T m_DefaultItm;
        public Action<T> m_OnChangeItm;
        public UnityEvent<T> m_EvtChangeItm;

        public T Key
        {
            get
            {
                return m_DefaultItm;
            }
            set
            {
                m_DefaultItm = value;
            }
        }

        void Start()
        {
            SetLanguage_LL(m_LocaleManager.CurrentLocaleUI.CultureInfo);
        }

        void Update()
        {
            if (null != m_LocaleManager)
            {
                Compute_LL((CultureInfo)m_LocaleManager.CurrentLocaleUI);
            }
        }

        /// <summary>
        /// The comparison uses CultureInfo's != operator, so any culture that tests unequal to the
        /// remembered one triggers a reapply.
        /// </summary>
        protected virtual void Compute_LL(CultureInfo _culture)
        {
            if (m_CurrentCulture != _culture)
            {
                SetLanguage_LL(_culture);
            }
        }

        /// <summary>
        /// The item passed on is always m_DefaultItm, whatever the culture; subclasses react
        /// through Refresh.
        /// </summary>
        protected virtual void SetLanguage_LL(CultureInfo _culture)
        {
            m_CurrentCulture = _culture;

            T itm = m_DefaultItm;

            Refresh(itm);

            m_OnChangeItm?.Invoke(itm);
            m_EvtChangeItm?.Invoke(itm);
        }

        protected virtual void Refresh(T _itm)
        {

        }
    }

    public class SpriteAutoLanguage : AutoLanguageBase<Sprite>
    {
        [SerializeField]
        SpriteRenderer m_SptRnd;

        /// <summary>
        /// Assigns the item to the serialized SpriteRenderer, so that renderer must be set in the
        /// inspector.
        /// </summary>
        protected override void Refresh(Sprite _itm)
        {
            base.Refresh(_itm);
            m_SptRnd.sprite = _itm;
        }
    }
}
