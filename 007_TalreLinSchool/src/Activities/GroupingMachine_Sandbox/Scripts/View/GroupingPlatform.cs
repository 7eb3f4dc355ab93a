using System.Collections.Generic;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View
{
    /// <summary>
    /// A platform of a grouping machine: its base, the area above it where entities are dropped, its value and the
    /// chain's total (hidden by the blinds), the add button that chains a new platform on its right, and the cut button
    /// that splits the chain there.
    /// </summary>
    public class GroupingPlatform : MonoBehaviour
    {
        [SerializeField] private GroupingPlatformModel model;
        [SerializeField] private Transform hoverLowerLimit;
        [SerializeField] private Vector2 baseSize = new Vector2(2f, 0.5f);
        [SerializeField] private float dropAreaHeight = 3f;
        [SerializeField] private TextMesh valueText;
        [SerializeField] private TextMesh totalText;
        [SerializeField] private Button valueBlindButton;
        [SerializeField] private Button totalBlindButton;
        [SerializeField] private Button addButton;
        [SerializeField] private Button cutButton;

        [Inject] private GroupingPlatformManager manager;
        [Inject] private GroupingPlatformSlicer slicer;

        public GroupingPlatformModel Model => model;

        public List<GroupingPlatform> AttachedPlatforms => model.AttachedPlatforms;

        public Transform HoverLowerLimit => hoverLowerLimit;

        public float Width => baseSize.x * transform.lossyScale.x;

        /// <summary>The platform's base, in world units.</summary>
        public Rect BaseRect
        {
            get
            {
                Vector2 size = Vector2.Scale(baseSize, transform.lossyScale);
                return new Rect((Vector2)transform.position - size / 2, size);
            }
        }

        /// <summary>The area above the base where a dropped entity lands on the platform.</summary>
        public Rect DropAreaRect
        {
            get
            {
                Rect baseRect = BaseRect;
                return new Rect(baseRect.xMin, baseRect.yMax, baseRect.width, dropAreaHeight * transform.lossyScale.y);
            }
        }

        private void Awake()
        {
            model.SetAsRoot(true, model, this);
            model.IndividualPlatformValueChanged.AddListener(value => valueText.text = value.ToString());
            model.TotalAttachedPlatformsValueChanged.AddListener(total => totalText.text = total.ToString());
            model.ValueVisibilityChanged.AddListener(() => valueText.gameObject.SetActive(model.ValueVisible));
            model.TotalValueVisibilityChanged.AddListener(() => totalText.gameObject.SetActive(model.TotalValueVisible));
            valueBlindButton.onClick.AddListener(model.ToggleValueVisibility);
            totalBlindButton.onClick.AddListener(model.ToggleTotalValueVisibility);
            addButton.onClick.AddListener(() => model.AttachedPlatformsRoot.RootAttachSinglePlatform(manager.SpawnPlatform()));
            cutButton.onClick.AddListener(() => slicer.Slice(this));
        }

        /// <summary>The platform whose base or drop area the entity overlaps, or null.</summary>
        public static GroupingPlatform Under(Entity.GroupableEntity entity)
        {
            foreach (GroupingPlatform platform in FindObjectsOfType<GroupingPlatform>())
            {
                if (entity.Overlaps(platform.BaseRect) || entity.Overlaps(platform.DropAreaRect))
                {
                    return platform;
                }
            }
            return null;
        }

        /// <summary>Chains a platform on the right of this root's chain; only the rightmost platform keeps its add button.</summary>
        public void RootAttachSinglePlatform(GroupingPlatform platform)
        {
            GroupingPlatform rightmost = model.GetRightmostAttachedPlatform();
            platform.transform.localScale = rightmost.transform.localScale;
            platform.transform.position = rightmost.transform.position + Vector3.right * rightmost.Width;
            rightmost.addButton.gameObject.SetActive(false);
            platform.Model.SetAsRoot(false, model, this);
            model.AddToAttachedPlatforms(platform);
        }

        public void RootHideRightmostAddButtons()
        {
            model.GetRightmostAttachedPlatform().addButton.gameObject.SetActive(false);
        }

        /// <summary>Makes this platform the root of the given platforms (the rest of a cut chain), in their order.</summary>
        public void RootAttachPlatforms(List<GroupingPlatform> platforms)
        {
            model.SetAsRoot(true, model, this);
            foreach (GroupingPlatform platform in platforms)
            {
                platform.Model.SetAsRoot(false, model, this);
                model.AddToAttachedPlatforms(platform);
            }
            GroupingPlatform rightmost = model.GetRightmostAttachedPlatform();
            AttachedPlatforms.ForEach(p => p.addButton.gameObject.SetActive(p == rightmost));
        }
    }
}
