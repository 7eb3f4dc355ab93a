/*
 * Represents one achievement as an asset. It holds accomplished and seen flags, presentation data
 * (thumbnail type, icon, image, description, audio) and a list of AchievementComponent children.
 * Initialize gives each child a reference back to this achievement, so evaluators can find sibling
 * components through it. Evaluate combines the enabled evaluator children with And or Or. GetState
 * and SetState copy the two flags to and from an AchievementData record keyed by Guid.
 */
using System.Linq;
using UnityEngine;
using Zenject;
using VALROVIA.Entities;
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    [CreateAssetMenu(fileName = "Achievement", menuName = "Achievements/Achievement")]
    public class Achievement : ScriptableEntity<AchievementComponent>, IAchievement, IInitializable
    {
        /// <summary>
        /// The key is the asset name, so renaming the asset changes the guid written into
        /// AchievementData by GetState.
        /// </summary>
        public string Guid
        {
            get { return name; }
        }

        [Header("State")]
        [SerializeField]
        private bool accomplished = false;

        public bool DontUnload { get; set; }

        [SerializeField]
        private bool seen = false;

        public bool Accomplished
        {
            get { return accomplished; }
        }

        public bool Seen
        {
            get { return seen; }
        }

        [Header("Parameters")]
        [SerializeField]
        private LogicEvaluator logicEvaluator = default;

        public enum LogicEvaluator
        {
            And,
            Or
        }

        public AchievementThumbnailType ThumbnailType { get { return thumbnailType; } set { thumbnailType = value; } }

        [SerializeField]
        private AchievementThumbnailType thumbnailType = AchievementThumbnailType.Image;

        [SerializeField]
        private Sprite icon = default;
        [SerializeField]
        private Sprite image = default;

        [SerializeField]
        private string description = default;

        [SerializeField]
        private AudioClip audio = default;

        public string Description { get { return description; } set { description = value; } }

        public Sprite Icon { get { return icon; } set { icon = value; } }
        public Sprite Image { get { return image; } set { image = value; } }

        public AudioClip Audio { get { return audio; } set { audio = value; } }

        public void Achieve()
        {
            // A second call throws instead of being ignored, so callers check Accomplished first.
            if (accomplished)
            {
                throw new System.InvalidOperationException(ToString() + " already accomplished");
            }
            accomplished = true;
        }

        public override string ToString()
        {
            return "Achievement('" + this.name + "')";
        }

        public void SetState(AchievementData state)
        {
            // Both flags are overwritten from the record; its guid is not compared with this
            // achievement's.
            accomplished = state.accomplished;
            seen = state.seen;
        }

        public AchievementData GetState()
        {
            return new AchievementData()
            {
                guid = this.Guid,
                accomplished = accomplished,
                seen = seen
            };
        }

        public bool Evaluate()
        {
            bool result = false;

            // Disabled evaluators are filtered out here. The query is lazy, so each evaluator's
            // Enabled flag is read during the switch below.
            var evaluators = GetComponents<IAchievementEvaluator>().Where(e => e.Enabled);

            switch (logicEvaluator)
            {
                case LogicEvaluator.And:
                    // All stops at the first false and Any at the first true, so later evaluators
                    // may not run. With no enabled evaluators, And yields true and Or yields
                    // false.
                    result = evaluators.All(evaluator => evaluator.Evaluate());
                    break;

                case LogicEvaluator.Or:
                    result = evaluators.Any(evaluator => evaluator.Evaluate());
                    break;

            }

            return result;
        }

        /// <summary>
        /// This sets each component's achievement reference. Evaluators dereference that reference,
        /// so this must run before Evaluate.
        /// </summary>
        public void Initialize()
        {
            foreach (var component in this.GetComponents<AchievementComponent>())
            {
                component.Initialize(this);
            }
        }

        public void Dispose()
        {
        }
    }
}
