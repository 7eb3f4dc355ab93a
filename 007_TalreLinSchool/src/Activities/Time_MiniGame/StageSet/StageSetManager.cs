namespace TalreLin.School.Activities.Time_MiniGame.StageSet {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The stage set's planes (the three depth planes, the house and the school): each colour given tints all the
    /// sprites of that plane, as the sky's light changes through the day.
    /// </summary>
    public class StageSetManager : MonoBehaviour {
        private static StageSetManager instance;

        [SerializeField] private List<SpriteRenderer> plan1 = new List<SpriteRenderer>();
        [SerializeField] private List<SpriteRenderer> plan2 = new List<SpriteRenderer>();
        [SerializeField] private List<SpriteRenderer> plan3 = new List<SpriteRenderer>();
        [SerializeField] private List<SpriteRenderer> planMaison = new List<SpriteRenderer>();
        [SerializeField] private List<SpriteRenderer> planEcole = new List<SpriteRenderer>();

        public static StageSetManager GetInstance() {
            return instance;
        }

        private void Awake() {
            instance = this;
        }

        public void SetColorPlan1(Color color) {
            Tint(plan1, color);
        }

        public void SetColorPlan2(Color color) {
            Tint(plan2, color);
        }

        public void SetColorPlan3(Color color) {
            Tint(plan3, color);
        }

        public void SetColorPlanMaison(Color color) {
            Tint(planMaison, color);
        }

        public void SetColorPlanEcole(Color color) {
            Tint(planEcole, color);
        }

        private static void Tint(List<SpriteRenderer> plan, Color color) {
            foreach (SpriteRenderer sprite in plan) {
                sprite.color = color;
            }
        }
    }
}
