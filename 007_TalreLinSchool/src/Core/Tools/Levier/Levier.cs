/*
 * A two-state lever: touching it toggles between on and off, animating the arm between
 * +m_AngleBorn and -m_AngleBorn degrees around z and tinting it by state, with a separate color
 * while deactivated. SetIsOn snaps to a state at once, while Toggle queues an animated sequence in
 * m_ActMgr, which Update advances each frame. Every state change goes through SetIsOn_LL, which
 * fires the C# callbacks and UnityEvents and refuses changes while deactivated. SetIsActivated
 * cancels any running animation and redraws.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using VALROVIA.Core;
using VALROVIA.Core.Math;

namespace TalreLin.School.Core.Tools.Levier
{
    public class Levier : MonoBehaviour
    {
        [SerializeField] private GameObject m_Root;
        [SerializeField] private GameObject m_RootLevier;
        [SerializeField] private GameObject m_Socle;
        [SerializeField] private Renderer m_Levier;
        [SerializeField] private Renderer m_Boule;

        [SerializeField] private float m_AngleBorn = 45.0f;
        [SerializeField] private float m_Speed = 1.0f;

        [SerializeField] private Touchable m_Tch;

        public Eventbool m_EvtOnSwitch;
        public Eventbool m_EvtOnSwitchInvt;

        public UnityEvent m_EvtTriggerOn;
        public UnityEvent m_EvtTriggerOff;

        public Color m_UnActivatedColor = Color.black;
        public Color m_OffColor = Color.red;
        public Color m_OnColor = Color.green;

        private ActionMgr m_ActMgr = new ActionMgr();

        public Action<bool> m_OnValueChanged;
        public Action<bool> m_OnActivationChanged;

        public Action m_OnOn;
        public Action m_OnOff;

        [SerializeField] private bool m_IsActivated = true;
        private bool m_IsOn;

        public bool IsOn
        {
            get
            {
                return m_IsOn;
            }
        }

        public bool IsActivated
        {
            get
            {
                return m_IsActivated;
                
            }
        }

        private void Awake()
        {
            // The manager is started before Compute clears it; m_IsOn starts false, so the first
            // draw shows the lever off at -m_AngleBorn.
            m_ActMgr.Start();
            Compute();
            m_Tch.m_TouchDown += Toggle;
        }

        private void Update()
        {
            m_ActMgr.Update();
        }
        
        public void SetIsOn(bool _value)
        {
            bool c = SetIsOn_LL(_value);
            // Redraw only on a real change, so repeated or refused calls leave a running animation
            // alone.
            if (c)
            {
                Compute();
            }
        }

        private bool SetIsOn_LL(bool _value)
        {
            bool v = false;
            // While deactivated every request is refused and returns false with no events.
            if (IsActivated)
            {
                if (_value != m_IsOn)
                {
                    v = true;
                    m_IsOn = _value;
                    // Listeners run in this order: m_OnValueChanged, m_EvtOnSwitch,
                    // m_EvtOnSwitchInvt with the inverted value, the on or off trigger event, then
                    // m_OnOn or m_OnOff.
                    if (m_OnValueChanged != null)
                    {
                        m_OnValueChanged(m_IsOn);
                    }
                    if (m_EvtOnSwitch != null)
                    {
                        m_EvtOnSwitch.Invoke(m_IsOn);
                    }
                    if (m_EvtOnSwitchInvt != null)
                    {
                        m_EvtOnSwitchInvt.Invoke(!m_IsOn);
                    }
                    if (m_IsOn && m_EvtTriggerOn != null)
                    {
                        m_EvtTriggerOn.Invoke();
                    }
                    if (!m_IsOn && m_EvtTriggerOff != null)
                    {
                        m_EvtTriggerOff.Invoke();
                    }
                    if (m_IsOn && m_OnOn != null)
                    {
                        m_OnOn();
                    }
                    if (!m_IsOn && m_OnOff != null)
                    {
                        m_OnOff();
                    }
                }
            }

            return v;
        }

        public void SetIsActivated(bool _value)
        {
            if (_value != m_IsActivated)
            {
                // Clearing first stops a pending animation from changing state after activation
                // changes; Compute then snaps rotation and color.
                m_ActMgr.Clear();

                m_IsActivated = _value;
                Compute();

                if (m_OnActivationChanged != null)
                {
                    m_OnActivationChanged(m_IsActivated);
                }
                
            }
        }
        private void ComputeColor()
        {
            // Deactivation overrides on/off, so a deactivated lever that is on still shows
            // m_UnActivatedColor.
            Color c = m_UnActivatedColor;
            if (IsActivated)
            {
                if (m_IsOn)
                {
                    c = m_OnColor;
                }
                else
                {
                    c = m_OffColor;
                }
            }
            m_Levier.GetMat().color = c;

            if (m_Boule != null)
            {
                m_Boule.GetMat().color = c;
            }
            
        }

        private void ComputeRot()
        {
            float rot = m_AngleBorn;
            if (m_IsOn)
            {
                rot = m_AngleBorn;
            }
            else
            {
               rot = -m_AngleBorn; 
            }
            SetRot(rot);
        }

        private void SetRot(float _rot)
        {
            float rot = _rot;
            // (-sin, cos, 0) is the up axis turned by _rot degrees about z, so with forward kept
            // at +z the arm gets a z rotation of _rot: 45 gives up (-0.71, 0.71, 0), leaning left.
            float x = Mathf.Sin(rot * Mathf.Deg2Rad);
            float y = Mathf.Cos(rot * Mathf.Deg2Rad);

            Vector3 v = new Vector3(-x, y, 0.0f);
            m_RootLevier.transform.localRotation = Quaternion.LookRotation(new Vector3(0.0f,0.0f,1.0f), v);
        }
        
        private void Compute()
        {
            m_ActMgr.Clear();
            ComputeColor();
            ComputeRot();
        }

        public void Toggle()
        {
            if (m_IsActivated)
            {
                ComputeAct(!m_IsOn);
            }
        }

        private void ComputeAct(bool _value)
        {
            // A toggle during an animation clears it and starts the new move from the arm's
            // present angle, since ComputeAct_LL reads the current rotation.
            if (_value != m_IsOn)
            {
                m_ActMgr.Clear();
                m_ActMgr.Add(ComputeAct_LL(_value));
            }
        }

        private ActionBase ComputeAct_LL(bool _value)
        {
            ActionSerie s = new ActionSerie();

            float cur = m_RootLevier.transform.localRotation.eulerAngles.z;
            // eulerAngles reports 0 to 360, so -45 reads back as 315; shifting values above 180
            // restores -45 for the interpolation.
            if (cur > 180.0f)
            {
                cur -= 360.0f;
            }
            float dst = _value ? m_AngleBorn : -m_AngleBorn;
            // Duration grows with the angle left to cover: from -45 to 45 at speed 1, 90 × 0.005 =
            // 0.45 seconds; speed 2 halves it.
            float t = Mathf.Abs(dst - cur) * 0.005f / m_Speed;
            
            ActionDelegate ad = new ActionDelegate();
            ad.StartActionEvent += delegate
            {
                // State, events and color change as the sequence starts, so listeners hear the new
                // value before the arm finishes moving.
                SetIsOn_LL(_value);
                ComputeColor();
            };
            
            ActionInterpolate ActInt = new ActionInterpolate(Ease.InOutExpo, cur, dst, t);
            ActInt.m_UpdateValue += delegate
            {
                SetRot(ActInt.GetValue());
            };
            
            s.AddAction(ad);
            s.AddAction(ActInt);

            return s;
        }
    }
}
