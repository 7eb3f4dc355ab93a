/*
 * Maps a fixed longitude and latitude plus a date to a 2D sky position: x sweeps once per day
 * across -40 to 40, y rises and sets around m_HorizonY.
 */
using UnityEngine;

namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo
{
    public class SkyUtil : MonoBehaviour
    {
        public static float m_HorizonY = -2.72f;

        private static readonly float XMin = -40f;
        private static readonly float XMax = 40f;
        private static readonly float YEffectYear = 5;

        private static readonly float YMin = -8;
        private static readonly float YMax = 8;

        /// <summary>
        /// Compute the sky position of a star at a particular time and for a particular arbitrary position
        /// </summary>
        public static Vector3 ComputeSkyPos(float _StarLongitude, float _StarLattitude,
            System.DateTime _When)
        {
            Vector3 vResult;
            vResult.z = 0;

            // 1 - Star horizontal position
            float fStarTimeSecond = _When.Hour * 60 * 60 + _When.Minute * 60 + _When.Second;
            // At 06:00 a longitude of 0 becomes 90, so x = -40 + 80 * 90 / 360 = -20.
            float fStarLongitude = Mathf.Repeat(_StarLongitude + (fStarTimeSecond / (24 * 60 * 60) * 360), 360);
            vResult.x = XMin + (XMax - XMin) * fStarLongitude / 360;

            // 2 - Star vertical position
            // 2.1 - Season
            float fYearEffect = YEffectYear * Mathf.Cos((_When.DayOfYear + 173) / 365f * 2 * Mathf.PI);
            // The last cosine is +8 at a wrapped longitude of 180 and -8 at 0, so a longitude-0
            // star peaks at noon; latitude adds up to ±8 and the yearly term up to ±5, reaching +5
            // on day 192.
            vResult.y = m_HorizonY +
                        fYearEffect +
                        _StarLattitude * (YMax - YMin) / 180 +
                        Mathf.Cos((fStarLongitude + 180) / 360 * 2 * Mathf.PI) * YMax;
            return vResult;
        }
    }
}
