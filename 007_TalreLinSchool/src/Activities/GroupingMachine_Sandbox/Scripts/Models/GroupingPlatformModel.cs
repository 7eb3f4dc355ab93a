/*
 * Holds the value state of one grouping platform and, when it is a root, coordinates a
 * left-to-right chain of attached platforms. Adding or removing an entity updates this platform's
 * summed value. The root then recomputes the chain total, pushes it to every attached model and
 * refreshes whether all platforms hold equal values. Methods prefixed Root are meant to run on the
 * root model; the other methods reach the root through attachedPlatformsRoot, so SetAsRoot must
 * run before any value changes. Visibility of values and totals is also set chain-wide from the
 * root and copied onto newly attached platforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using Zenject;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models
{
    public class GroupingPlatformModel : MonoBehaviour
    {
        public class GroupingPlatformValueEvent : UnityEvent<int> { }
        public class GroupingPlatformEntityEvent : UnityEvent<GroupableEntity> { }

        public GroupingPlatformValueEvent IndividualPlatformValueChanged = new GroupingPlatformValueEvent();
        public GroupingPlatformValueEvent TotalAttachedPlatformsValueChanged = new GroupingPlatformValueEvent();

        public GroupingPlatformEntityEvent EntityAdded = new GroupingPlatformEntityEvent();
        public GroupingPlatformEntityEvent EntityRemoved = new GroupingPlatformEntityEvent();

        public UnityEvent EqualizedStatusChanged = new UnityEvent();

        public UnityEvent ValueVisibilityChanged = new UnityEvent();
        public UnityEvent TotalValueVisibilityChanged = new UnityEvent();

        /// <summary>
        /// Gates only the two toggle methods; the Root set methods change visibility regardless of
        /// this flag.
        /// </summary>
        private bool enableBlindsToggle = true;

        private bool isAttachedPlatformsRoot = true;
        private GroupingPlatform attachedPlatformsRoot;
        /// <summary>
        /// On a root, this lists the chain in order starting with itself; on a non-root, SetAsRoot
        /// leaves only the root here.
        /// </summary>
        private List<GroupingPlatform> attachedPlatforms = new List<GroupingPlatform>();

        /// <summary>
        /// Starts true, and EqualizedStatusChanged fires only when the flag flips.
        /// </summary>
        private bool valueEqualizedWithOtherPlatforms = true;

        private bool valueVisible = true;
        private bool totalValueVisible = true;

        private int value;
        private int totalAttachedPlatformsValue;

        private List<GroupableEntity> entities = new List<GroupableEntity>();

        public bool EnableBlindsToggle
        {
            set { enableBlindsToggle = value; }
        }

        public bool IsAttachedPlatformsRoot
        {
            get { return isAttachedPlatformsRoot; }
        }

        public GroupingPlatform AttachedPlatformsRoot
        {
            get { return attachedPlatformsRoot; }
        }

        public List<GroupingPlatform> AttachedPlatforms
        {
            get { return attachedPlatforms; }
        }

        public int AttachedPlatformsCount
        {
            get { return attachedPlatforms.Count; }
        }

        public bool ValueEqualizedWithOtherPlatforms
        {
            get { return valueEqualizedWithOtherPlatforms; }
        }

        public bool ValueVisible
        {
            get { return valueVisible; }
        }

        public bool TotalValueVisible
        {
            get { return totalValueVisible; }
        }

        public int Value
        {
            get { return value; }
        }

        public int TotalAttachedPlatformsValue
        {
            get { return totalAttachedPlatformsValue; }
        }

        public List<GroupableEntity> Entities
        {
            get { return entities; }
        }

        /// <summary>
        /// Broadcasts the starting value and equalized state, so views that subscribed earlier show
        /// the current state even if nothing changes later.
        /// </summary>
        void Start()
        {
            IndividualPlatformValueChanged.Invoke(value);
            EqualizedStatusChanged.Invoke();
        }

        /// <summary>
        /// Clearing and re-adding the root drops any earlier chain. The root reference must be
        /// assigned before the total update, because that update dereferences it.
        /// </summary>
        public void SetAsRoot(bool isRoot, GroupingPlatformModel rootModel, GroupingPlatform root)
        {
            this.attachedPlatformsRoot = root;
            this.isAttachedPlatformsRoot = isRoot;
            attachedPlatforms.Clear();
            attachedPlatforms.Add(root);
            if (isRoot)
            {
                gameObject.name = "RootPlatform";
            }
            RootUpdateAttachedPlatformsTotalValue();
        }

        public void AddEntity(GroupableEntity newEntity)
        {
            entities.Add(newEntity);
            RecalculateValue();
            EntityAdded.Invoke(newEntity);
        }

        /// <summary>
        /// Sums the entity values. If the sum is unchanged, for example when a 2 is swapped for
        /// another 2, no event fires and the root is not asked to update.
        /// </summary>
        private void RecalculateValue()
        {
            int newValue = 0;
            foreach (GroupableEntity entity in entities)
            {
                newValue += entity.Value;
            }

            if (newValue != value)
            {
                value = newValue;
                IndividualPlatformValueChanged.Invoke(newValue);
                attachedPlatformsRoot.Model.RootUpdateAttachedPlatformsTotalValue();
            }
        }

        /// <summary>
        /// The split point itself goes to neither list. For [A, B, C, D] split at B, the model
        /// keeps [A] and returns [C, D]. If the split point is absent, everything is kept and an
        /// empty list is returned.
        /// </summary>
        public List<GroupingPlatform> SplitAt(GroupingPlatform splitPoint)
        {
            List<GroupingPlatform> toRemove = new List<GroupingPlatform>();
            List<GroupingPlatform> toKeep = new List<GroupingPlatform>();

            bool found = false;
            foreach (GroupingPlatform platform in attachedPlatforms)
            {
                if (platform == splitPoint)
                {
                    found = true;
                }
                else if (!found)
                {
                    toKeep.Add(platform);
                }
                else
                {
                    toRemove.Add(platform);
                }
            }
            attachedPlatforms = toKeep;
            return toRemove;
        }

        /// <summary>
        /// Expects at least one entry, which SetAsRoot provides by adding the root.
        /// </summary>
        public GroupingPlatform GetRightmostAttachedPlatform()
        {
            return attachedPlatforms[attachedPlatforms.Count - 1];
        }

        public int RootCalculateTotalAttachedPlatformsValue()
        {
            int result = 0;
            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                result += ap.Model.Value;
            }
            return result;
        }

        /// <summary>
        /// The order matters: the total is computed first, then pushed to each attached model, and
        /// only then is equality re-evaluated.
        /// </summary>
        public void RootUpdateAttachedPlatformsTotalValue()
        {
            totalAttachedPlatformsValue = RootCalculateTotalAttachedPlatformsValue();

            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                ap.Model.TotalAttachedPlatformsValueChanged.Invoke(totalAttachedPlatformsValue);
            }

            UpdateEqualizedStatus();
        }

        /// <summary>
        /// The root decides the status. The answer is applied to this model and to each model in
        /// this list, and each one fires only if its flag changes.
        /// </summary>
        private void UpdateEqualizedStatus()
        {
            bool status = attachedPlatformsRoot.Model.RootIsValueEqualizedAcrossPlatforms();
            UpdateValueEqualized(status);
            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                ap.Model.UpdateValueEqualized(status);
            }
        }

        public void UpdateValueEqualized(bool newValue)
        {
            if (newValue != valueEqualizedWithOtherPlatforms)
            {
                valueEqualizedWithOtherPlatforms = newValue;
                EqualizedStatusChanged.Invoke();
            }
        }

        public bool IsValueEqualizedAcrossPlatforms()
        {
            return attachedPlatformsRoot.Model.RootIsValueEqualizedAcrossPlatforms();
        }

        /// <summary>
        /// Compares each platform against this model's own value, so it should run on the root,
        /// whose list starts with itself. Values 3, 3, 3 give true and 3, 4 gives false; an empty
        /// list gives true.
        /// </summary>
        public bool RootIsValueEqualizedAcrossPlatforms()
        {
            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                if (ap.Model.Value != value)
                {
                    return false;
                }
            }
            return true;
        }

        public bool RootAttachedPlatformsOverlapRect(Rect rect)
        {
            // True as soon as any platform's base or drop area touches the rect.
            return attachedPlatforms.Where(x => x.BaseRect.Overlaps(rect) || x.DropAreaRect.Overlaps(rect)).Any();
        }

        /// <summary>
        /// List.Remove does nothing for an entity that is not present, but the recalculation and
        /// EntityRemoved still run.
        /// </summary>
        public void RemoveEntity(GroupableEntity entity)
        {
            entities.Remove(entity);
            RecalculateValue();
            EntityRemoved.Invoke(entity);
        }

        /// <summary>
        /// After SetAsRoot the root sits at index 0, so the first platform added is named
        /// platform1. The new platform copies this model's visibility flags, which are the
        /// chain-wide ones when this runs on the root.
        /// </summary>
        public void AddToAttachedPlatforms(GroupingPlatform newPlatform)
        {
            attachedPlatforms.Add(newPlatform);
            newPlatform.name = "platform" + (attachedPlatforms.Count - 1);
            RootUpdateAttachedPlatformsTotalValue();
            newPlatform.Model.SetValueVisibility(valueVisible);
            newPlatform.Model.SetTotalValueVisibility(totalValueVisible);
        }

        public void ToggleValueVisibility()
        {
            attachedPlatformsRoot.Model.RootToggleValueVisibilityAllPlatforms();
        }

        public void ToggleTotalValueVisibility()
        {
            attachedPlatformsRoot.Model.RootToggleTotalValueVisibilityAllPlatforms();
        }

        public int CountPlatformsAttachedBefore(GroupingPlatform platform)
        {
            return attachedPlatformsRoot.Model.CountPlatformsBefore(platform);
        }

        /// <summary>
        /// Returns the platform's index in this list, or the full count if the platform is absent.
        /// </summary>
        private int CountPlatformsBefore(GroupingPlatform splitPoint)
        {
            int count = 0;
            foreach (GroupingPlatform platform in attachedPlatforms)
            {
                if (platform == splitPoint)
                {
                    return count;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Reads this model's own enableBlindsToggle, which is the root's flag when the call comes
        /// through ToggleValueVisibility.
        /// </summary>
        public void RootToggleValueVisibilityAllPlatforms()
        {
            if (enableBlindsToggle)
            {
                RootSetValueVisibilityAllPlatforms(!valueVisible);
            }
        }

        /// <summary>
        /// The root's list includes the root itself, so the root also gets SetValueVisibility and
        /// raises its own event.
        /// </summary>
        public void RootSetValueVisibilityAllPlatforms(bool newStatus)
        {
            valueVisible = newStatus;

            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                ap.Model.SetValueVisibility(valueVisible);
            }
        }

        public void RootToggleTotalValueVisibilityAllPlatforms()
        {
            if (enableBlindsToggle)
            {
                RootSetTotalValueVisibilityAllPlatforms(!totalValueVisible);
            }
        }

        public void RootSetTotalValueVisibilityAllPlatforms(bool newStatus)
        {
            totalValueVisible = newStatus;

            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                ap.Model.SetTotalValueVisibility(totalValueVisible);
            }
        }

        /// <summary>
        /// Starts from this model's own value, so the result is never below it, even for an empty
        /// list.
        /// </summary>
        public int RootGetLargestValueInAttachedPlatforms()
        {
            int largestValue = value;
            foreach (GroupingPlatform ap in attachedPlatforms)
            {
                if (ap.Model.Value > largestValue)
                {
                    largestValue = ap.Model.Value;
                }
            }
            return largestValue;
        }

        /// <summary>
        /// Has no change check, so ValueVisibilityChanged fires on every call.
        /// </summary>
        public void SetValueVisibility(bool newValue)
        {
            valueVisible = newValue;
            ValueVisibilityChanged.Invoke();
        }

        public void SetTotalValueVisibility(bool newValue)
        {
            totalValueVisible = newValue;
            TotalValueVisibilityChanged.Invoke();
        }
	}
}
