/*
 * Shows the guide for the current drawing settings. Every frame, Update reads the static
 * SymmetryPen.m_CurrentPen and SymmetryType.m_CurrentType and activates only the grid and axis
 * objects that match them.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    public class SymmetryOverlay : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// m_Grid0 goes with pen 0 and m_Grid1 with pen 1; any other pen value hides both.
        /// </summary>
        [SerializeField]
        MeshRenderer m_Grid0;
        [SerializeField]
        MeshRenderer m_Grid1;
        /// <summary>
        /// m_Axe0 to m_Axe6 follow the enum order from Center to SquarePaving; Type.Nothing or an
        /// out-of-range value hides all seven.
        /// </summary>
        [SerializeField]
        MeshRenderer m_Axe0;
        [SerializeField]
        MeshRenderer m_Axe1;
        [SerializeField]
        MeshRenderer m_Axe2;
        [SerializeField]
        MeshRenderer m_Axe3;
        [SerializeField]
        MeshRenderer m_Axe4;
        [SerializeField]
        MeshRenderer m_Axe5;
        [SerializeField]
        MeshRenderer m_Axe6;
        #endregion
        #region Private Methods
        void Start()
        {

        }
        #endregion
        #region Private Methods
        /// <summary>
        /// The values are polled, so a change made through the setters shows on the next frame
        /// without any event wiring.
        /// </summary>
        void Update()
        {
            m_Grid0.gameObject.SetActive(SymmetryPen.m_CurrentPen == 0);
            m_Grid1.gameObject.SetActive(SymmetryPen.m_CurrentPen == 1);

            m_Axe0.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.Center);
            m_Axe1.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.Vertical);
            m_Axe2.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.Horizontal);
            m_Axe3.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.BothVH);
            m_Axe4.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.Rotation6);
            m_Axe5.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.Rotation12);
            m_Axe6.gameObject.SetActive(SymmetryType.m_CurrentType == SymmetryType.Type.SquarePaving);
        }
        #endregion
    }
}
