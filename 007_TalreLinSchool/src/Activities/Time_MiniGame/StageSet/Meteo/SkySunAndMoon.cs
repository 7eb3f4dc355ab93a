using UnityEngine;
using TalreLin.School.Activities.Time_MiniGame.DateTime;

namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo
{
    public class SkySunAndMoon : MonoBehaviour
    {
        [SerializeField] [Header("Dependencies")] private StageSetManager m_StageSetManager;
        [SerializeField] private DateTimeManager m_DateTimeManager;
        [SerializeField] private SpriteRenderer m_SpriteSun;

        [SerializeField] [Header("Parameters")]
        private float m_DistToNight = 1f;
        [SerializeField] private float m_DistToDay = 0.5f;

        void Start()
        {
            m_DateTimeManager = m_DateTimeManager ? m_DateTimeManager : DateTimeManager.GetInstance();
            m_StageSetManager = m_StageSetManager ? m_StageSetManager : StageSetManager.GetInstance();
        }

        void Update()
        {
            // The sun is treated as a star at longitude 0 and latitude 0.
            Vector3 vSunPos = SkyUtil.ComputeSkyPos(0, 0, m_DateTimeManager.GetDateTime());
            m_SpriteSun.transform.localPosition = vSunPos;

            var nightColor = new Color(0.3f, 0, 0.4f);
            var nightColorHouse = new Color(0.7f, 0.7f, 0.3f);

            //Set the color of the plans in the background based on the position of the moon/sun. If the moon/sun
            //is very far from the horizon line, it should be fully light or fully dark. As it approaches the horizon
            //line the background becomes lit or unlit more and more.
            if (vSunPos.y < SkyUtil.m_HorizonY - m_DistToNight)
            {
                m_StageSetManager.SetColorPlan1(nightColor);
                m_StageSetManager.SetColorPlan2(nightColor);
                m_StageSetManager.SetColorPlan3(Color.black);
            }
            else if (vSunPos.y > SkyUtil.m_HorizonY + m_DistToDay)
            {
                m_StageSetManager.SetColorPlan1(Color.white);
                m_StageSetManager.SetColorPlan2(Color.white);
                m_StageSetManager.SetColorPlan3(Color.white);
            }
            else
            {
                // 0 at HorizonY - m_DistToNight and 1 at HorizonY + m_DistToDay; with defaults a
                // sun at the horizon gives 1 / 1.5 ≈ 0.67.
                float dPFXBlackThreshold = (vSunPos.y - SkyUtil.m_HorizonY + m_DistToNight) / (m_DistToNight + m_DistToDay);
                Color newColor = Color.Lerp(nightColor, Color.white, dPFXBlackThreshold);
                m_StageSetManager.SetColorPlan1(newColor);
                m_StageSetManager.SetColorPlan2(newColor);
                // Green rises as the square, so plan 3 passes through a magenta tint: at 0.5 it is
                // (0.5, 0.25, 0.5).
                m_StageSetManager.SetColorPlan3(new Color(dPFXBlackThreshold, dPFXBlackThreshold * dPFXBlackThreshold, dPFXBlackThreshold));
            }

            //Do the exact same thing for the background in game context when the player is back on its planet, but
            //of course with different colors reaching the min value that we want. Stored in a new variable. Nighttime
            //is much less pronounced in-game.
            if (vSunPos.y < SkyUtil.m_HorizonY - m_DistToNight)
            {
                m_StageSetManager.SetColorPlanMaison(nightColorHouse);
                m_StageSetManager.SetColorPlanEcole(nightColorHouse);
                // The early returns are safe only because these plans are the last thing set in
                // Update.
                return;
            }
            if (vSunPos.y > SkyUtil.m_HorizonY + m_DistToDay)
            {
                m_StageSetManager.SetColorPlanMaison(Color.white);
                m_StageSetManager.SetColorPlanEcole(Color.white);
                return;
            }
            float factor = (vSunPos.y - SkyUtil.m_HorizonY + m_DistToNight) / (m_DistToNight + m_DistToDay);
            Color newMaisonColor = Color.Lerp(nightColorHouse, Color.white, factor);
            m_StageSetManager.SetColorPlanMaison(newMaisonColor);
            m_StageSetManager.SetColorPlanEcole(newMaisonColor);
        }

        /// <summary>
        /// Get how much the sun/moon is overhead.
        /// </summary>
        public float GetDayLightLevel()
        {
            var position = SkyUtil.ComputeSkyPos(0, 0, m_DateTimeManager.GetDateTime());
            if (position.y < SkyUtil.m_HorizonY - m_DistToNight)
            {
                return 0f;
            }
            if (position.y > SkyUtil.m_HorizonY + m_DistToDay)
            {
                return 1f;
            }
            return (position.y - SkyUtil.m_HorizonY + m_DistToNight) / (m_DistToNight + m_DistToDay);
        }
    }
}
