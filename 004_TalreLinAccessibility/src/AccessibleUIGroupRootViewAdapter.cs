/*
 * Ties an AccessibleUIGroupRoot's activation to a View's visibility when a real accessibility
 * manager is injected. Awake subscribes to visibility changes and gives the root a predicate that
 * combines visibility with an enable flag. Start enables the group if the view is already shown.
 */
using Zenject;
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.Accessibility
{
	public class AccessibleUIGroupRootViewAdapter : MonoBehaviour
	{
		[Inject(Optional = true)]
		private AccessibilityManager manager;

		[SerializeField]
		private valrovia.ViewSystem.View view;
		[SerializeField]
		private AccessibleUIGroupRoot groupRoot;

		private bool enableGroup;


		private void Awake()
		{
			if (manager == null) return;
			if (manager.UseStub) return;

			view.OnVisibleChange += OnVisibleChange;
			groupRoot.ShouldActivateContainer = ShouldActivateContainer;
		}

		private void Start()
		{
			if (manager == null || manager.UseStub) return;

			// Views marked invisible on start stay disabled until their first visibility change.
			if (view.Visible && !view.IsInvisibleOnStart) EnableGroup(true);
		}

		private void OnDestroy()
		{
			view.OnVisibleChange -= OnVisibleChange;
			groupRoot.ShouldActivateContainer -= ShouldActivateContainer;
		}


		public void Initialize(valrovia.ViewSystem.View view, AccessibleUIGroupRoot groupRoot)
		{
			this.view = view;
			this.groupRoot = groupRoot;
		}

		private bool ShouldActivateContainer()
		{
			return view.Visible && enableGroup;
		}

		private void OnVisibleChange(IView obj)
		{
			EnableGroup(obj.Visible);
		}

		private void EnableGroup(bool enable)
		{
			enableGroup = enable;

			// The root refreshes on its next update, but disabling also deactivates the container
			// right away.
			groupRoot.RefreshNextUpdate();
			if (!enable) groupRoot.DeactivateContainer_Internal();
		}
	}
}
