/*
 * Scatters Nb stars at random sky coordinates once, then on every physics step recomputes their
 * positions from the current in-game date through SkyUtil and passes the lists to FxAtomeParticle.
 * The lists are parallel, index i describing one star in each, and only positions change after
 * Start.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using UnityEngine;

namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo
{

    public class SkyStar : MonoBehaviour
    {
        [SerializeField] [Header("Dependencies")] private DateTimeManager m_DateTimeManager;
        [SerializeField] private FxAtomeParticle m_FxParticle;

        [SerializeField] [Header("Parameters")]
        private int Nb = 256;

        private List<Vector2> m_LPosInit;

        void Start()
        {
            m_DateTimeManager = m_DateTimeManager ? m_DateTimeManager : DateTimeManager.GetInstance();

            m_LPosInit = new List<Vector2>();
            m_LPos = new List<Vector3>();
            m_LSpeed = new List<Vector3>();
            m_LCol = new List<Color>();
            m_LSize = new List<float>();

            for (int i = 0; i < Nb; i++)
            {
                // Longitude spans the full 360-degree wrap and latitude the 180-degree span used
                // by ComputeSkyPos.
                Vector2 vLongLat = new Vector2(Random.Range(0, 360f), Random.Range(-90f, 90f));
                m_LPosInit.Add(vLongLat);
                Vector3 vPos = SkyUtil.ComputeSkyPos(vLongLat.x, vLongLat.y, m_DateTimeManager.GetDateTime());
                m_LPos.Add(vPos);
                // Velocity stays zero so the particle system does not move stars between updates;
                // brightness is a grey from 0.8 to 1.
                m_LSpeed.Add(Vector3.zero);
                float R = Random.Range(0.8f, 1f);
                m_LCol.Add(new Color(R, R, R));
                m_LSize.Add(0.1f);
            }
        }

        List<Vector3> m_LPos;
        List<Vector3> m_LSpeed;
        List<Color> m_LCol;
        List<float> m_LSize;

        int count;

        void FixedUpdate()
        {
            count++;

            for (int i = 0; i < Nb; i++)
            {
                Vector2 vLongLat = m_LPosInit[i];
                Vector3 vPos = SkyUtil.ComputeSkyPos(vLongLat.x, vLongLat.y, m_DateTimeManager.GetDateTime());
                m_LPos[i] = vPos;
            }

            m_FxParticle.UpdatePositionAndColor(m_LPos, m_LSpeed, m_LCol, m_LSize);
        }
    }
}
