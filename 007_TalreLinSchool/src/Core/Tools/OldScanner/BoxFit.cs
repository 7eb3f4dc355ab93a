/*
 * Sizes a box collider to a list of renderers through FitWithRenderer, then multiplies that size
 * per axis by m_Fct. It runs once at Start, and again every frame while m_AtRunTime is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.OldScanner {
  public class BoxFit : MonoBehaviour {
    public List<GameObject> m_LRnd = new List<GameObject>();
    public BoxCollider m_Collider;
    public Vector3 m_Fct = Vector3.one;
    public bool m_AtRunTime;

    void Start() {
      Compute();
    }

    void Update() {
      if (m_AtRunTime) {
        Compute();
      }
    }

    public void Compute() {
      m_Collider.FitWithRenderer(m_LRnd);
      m_Collider.size = new Vector3(m_Collider.size.x * m_Fct.x, m_Collider.size.y * m_Fct.y, m_Collider.size.z * m_Fct.z);
    }
  }
}
