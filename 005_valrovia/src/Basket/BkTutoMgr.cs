/*
 * Keeps a registry of tutorials and a static reference to the manager that started last. Tutorials
 * add and remove themselves through Register and Unregister; a duplicate or unknown entry only
 * logs a warning. GetTuto looks a tutorial up by its exact runtime type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Tuto;

namespace VALROVIA.Basket {

    public class BkTutoMgr : MonoBehaviour {

        public static BkTutoMgr Instance;


        public List<BkTutoBase> tutos;
        public GameObject m_Hand;
        public BkTutoClicListPosition_Counting m_TutoClicListPosition_Counting;

        public void Register(BkTutoBase tutoBase) {
            if (!tutos.Contains(tutoBase)) {
                tutos.Add(tutoBase);
            }
            else {
                Debug.LogWarning("TutoBase '" + tutoBase.name + "' already registered");
            }
        }

        public void Unregister(BkTutoBase tutoBase) {
            if (tutos.Contains(tutoBase)) {
                tutos.Remove(tutoBase);
            }
            else {
                Debug.LogWarning("TutoBase '" + tutoBase.name + "' not registered");
            }
        }

        public T GetTuto<T>() where T : BkTutoBase {
            // Matches the exact type only, so GetTuto<BkTutoClicListPosition>() does not return a
            // BkTutoClicListPosition_Counting. It returns null when nothing matches.
            return tutos.Find(t => t.GetType() == typeof(T)) as T;
        }

        private void Start() {
            // Instance stays null until Start runs, so callers from Awake see no manager.
            Instance = this;

            m_TutoClicListPosition_Counting = GetComponentInChildren<BkTutoClicListPosition_Counting>();
        }

        public void ResetAllTuto() {
            // Needs a BkTutoClicListPosition_Counting among the children found in Start.
            m_TutoClicListPosition_Counting.ResetLastClicTime();
        }
    
    }
}
