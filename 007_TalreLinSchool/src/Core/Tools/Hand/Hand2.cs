/*
 * Displays a count from 0 to 5 as a hand whose fingers each have a raised and a lowered GameObject
 * at the same index in two lists. A value is clamped and turned by ComputeLDgt into a sorted list
 * of finger indices (0 thumb to 4 pinky). That list is swapped for a fallback when it matches a
 * rule in the forbidden-pattern assets. SetValue(int) redraws at once, while the three-argument
 * overload returns an action sequence that raises the chosen fingers one at a time for the caller
 * to run.
 */
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Core;

namespace TalreLin.School.Core.Tools.Hand
{
    public class Hand2 : MonoBehaviour
    {
        /// <summary>
        /// Indexed by finger, 0 thumb to 4 pinky; m_LDgtOff must hold the matching lowered object
        /// at every index used here.
        /// </summary>
        [SerializeField] private List<GameObject> m_LDgtOn = new List<GameObject>();
        [SerializeField] private List<GameObject> m_LDgtOff = new List<GameObject>();

        [SerializeField] private List<HandsForbiddenPattern> handForbiddenPatterns = new ();

        public int Value { get; private set; }

        public System.Action m_OnNewValue;
        public System.Action<Hand2> m_OnNewValueHd;

        public void SetValue(int _value)
        {
            // Compute must run before Value is stored, because Compute_LL calls Reset, which sets
            // Value back to 0.
            Compute(Mathf.Clamp(_value, 0, 5));
            Value = Mathf.Clamp(_value, 0, 5);
            m_OnNewValue?.Invoke();
            m_OnNewValueHd?.Invoke(this);
        }
        
        public ActionBase SetValue(int _value, float _step, bool _reverse)
        {
            // Nothing is hidden here: fingers already raised stay raised unless the caller resets
            // first, and listeners are notified before the returned sequence has run.
            Value = Mathf.Clamp(_value, 0, 5);

            List<int> lDgt = ComputeLDgt(Value);

            m_OnNewValue?.Invoke();
            m_OnNewValueHd?.Invoke(this);
            return ActDsp_LL(lDgt, _step, _reverse);
        }

        private List<int> ComputeLDgt(int _v)
        {
            List<int> l = new ();
            List<int> lPeople = AppUtils.CreateIntList(0,4); //thumb index middle ring pinky

            for (int i = 0; i < _v; ++i)
            {
                l.Add(lPeople.GetElt(true));
            }
            
            // Sorting gives thumb-to-pinky order, the same order GetSortedFingers returns for
            // fallbacks.
            l.Sort();

            l = CheckForbiddenPatterns(l);
            
            return l;
        }

        private List<int> CheckForbiddenPatterns(List<int> _pattern)
        {
            List<int> l = _pattern;
            HandPattern pattern = new HandPattern(_pattern);
            for (int i = 0; i < handForbiddenPatterns.Count; i++)
            {
                HandsForbiddenPattern handForbiddenPattern = handForbiddenPatterns[i];
                for (int j = 0; j < handForbiddenPattern.ForbiddenPatterns.Count; j++)
                {
                    // Each asset compares against the original pattern, not a fallback already
                    // chosen, so a match in a later asset replaces an earlier one; break only
                    // leaves this asset's rule list.
                    if (pattern.ComparePattern(handForbiddenPattern.ForbiddenPatterns[j].ForbiddenPattern))
                    {
                        List<HandPattern> fallbacks = handForbiddenPattern.ForbiddenPatterns[j].Fallbacks;
                        // A matched rule needs at least one fallback, since Random.Range with int
                        // bounds excludes its upper bound and gives 0 for an empty list.
                        l = fallbacks[Random.Range(0, fallbacks.Count)].GetSortedFingers();
                        break;
                    }
                }
            }

            return l;
        }
        
        private void Compute(int _v)
        {
            List<int> l = ComputeLDgt(_v);
            Compute_LL(l);
        }

        private void Compute_LL(List<int> _lIdx)
        {
            Reset();
            
            for (int i = 0; i < _lIdx.Count; ++i)
            {
                int idx = _lIdx[i];
                if (idx < m_LDgtOn.Count)
                {
                    m_LDgtOn[idx].SetActive(true);
                    m_LDgtOff[idx].SetActive(false);
                }
            }

            return;
        }
        
        private void Compute_LL(bool _dgt1, bool _dgt2, bool _dgt3, bool _dgt4, bool _dgt5)
        {
            m_LDgtOn[0].gameObject.SetActive(_dgt1);
            m_LDgtOff[0].gameObject.SetActive(!_dgt1);
            
            m_LDgtOn[1].gameObject.SetActive(_dgt2);
            m_LDgtOff[1].gameObject.SetActive(!_dgt2);
            
            m_LDgtOn[2].gameObject.SetActive(_dgt3);
            m_LDgtOff[2].gameObject.SetActive(!_dgt3);
            
            m_LDgtOn[3].gameObject.SetActive(_dgt4);
            m_LDgtOff[3].gameObject.SetActive(!_dgt4);
            
            m_LDgtOn[4].gameObject.SetActive(_dgt5);
            m_LDgtOff[4].gameObject.SetActive(!_dgt5);
        }

        public void Reset()
        {
            Value = 0;
            m_LDgtOn.ApplyFunc(go => { go.SetActive(false); });
            m_LDgtOff.ApplyFunc(go => { go.SetActive(true); });
        }

        private ActionBase ActDsp_LL(List<int> _lV, float _step, bool _reverse)
        {
            ActionSerie s = new ActionSerie();
            
            if (_reverse)
            {
                // Reverses in place; the list comes fresh from ComputeLDgt, so nothing else sees
                // it. With _reverse the fingers rise from the pinky side first.
                _lV.Reverse();
            }

            for (int i = 0; i < _lV.Count; ++i)
            {
                int Idx = _lV[i];
                
                ActionDelegate ad = new ActionDelegate();
                ad.StartActionEvent += delegate
                {
                    m_LDgtOn[Idx].SetActive(true);
                    m_LDgtOff[Idx].SetActive(false);
                };
                s.AddAction(ad);

                // Each finger is followed by a wait, so the sequence lasts count times _step:
                // three fingers at 0.2 give 0.6 seconds, trailing wait included.
                s.AddAction(new ActionWait(_step));
            }

            return s;
        }

        public ActionBase ActClose_LL(float _step, bool _reverse)
        {
            ActionSerie s = new ActionSerie();
            
            List<int> lV = new List<int>();
            for (int i = 0; i < m_LDgtOn.Count; ++i)
            {
                // Raised state is read now, when the sequence is built, not when it runs;
                // activeInHierarchy is also false if a parent is inactive.
                if (m_LDgtOn[i].activeInHierarchy)
                {
                    lV.Add(i);
                }
            }

            if (_reverse)
            {
                lV.Reverse();
            }
            
            for (int i = 0; i < lV.Count; ++i)
            {
                int Idx = lV[i];
                
                ActionDelegate ad = new ActionDelegate();
                ad.StartActionEvent += delegate
                {
                    m_LDgtOn[Idx].SetActive(false);
                    m_LDgtOff[Idx].SetActive(true);
                };
                s.AddAction(ad);

                s.AddAction(new ActionWait(_step));
            }

            // Ending with Reset lowers every finger and zeroes Value, including any raised after
            // this sequence was built.
            s.AddAction(Reset);
            
            return s;
        }
    }
}
