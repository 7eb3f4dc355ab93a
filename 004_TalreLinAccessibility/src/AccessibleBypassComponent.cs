/*
 * Defines bypass components that sit beside the accessibility plugin. Each one deactivates its
 * GameObject at Start when no AccessibilityManager is injected or stub mode is on. The generic
 * base holds a typed component reference. One subclass builds a label by joining the texts of
 * child localized-text markers. Two others forward a Button click to a separate UAP_BaseElement as
 * synthesized pointer events.
 */
using Zenject;
using System;
using System.Linq;
using ModestTree;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VALROVIA.Glocalization;

using Localizer = VALROVIA.Glocalization.Localizer;

namespace TalreLin.Accessibility
{
	public abstract class AccessibleBypassComponent<T> : AccessibleBypassComponent
		where T : Component
	{
		[SerializeField]
		protected T component;

		public T Component => component;
	}


	public abstract class AccessibleBypassComponent : MonoBehaviour
	{
		[Inject(Optional = true)]
		private AccessibilityManager manager;


		protected virtual void Start()
		{
			// This runs in Start, after injection has finished, so bypass objects stay active only
			// while the real plugin is in use.
			if (manager == null || manager.UseStub)
			{
				gameObject.SetActive(false);
			}
		}
	}


	[RequireComponent(typeof(Text))]
	[RequireComponent(typeof(Localizer))]
	public class AccessibleBypassLocalizedText : AccessibleBypassComponent<Text> {
		[SerializeField]
		private Localizer localizer;

		public Localizer Localizer => localizer;
	}
	

	public class AccessibleBypassLocalizedTextContainerLabel : AccessibleBypassComponent<Text>
	{
		[SerializeField]
		private GameObject parent;

		private int localizedTextsCount;


		private void Update()
		{
			// Children are rescanned every frame, but the label is rebuilt only when the marker
			// count differs from the previous frame. For example, going from 2 to 3 markers joins
			// all three texts with single spaces.
			var localizedTexts = parent.GetComponentsInChildren<AccessibleBypassLocalizedText>();

			if (localizedTextsCount != localizedTexts.Length)
			{
				localizedTextsCount = localizedTexts.Length;
				component.text = localizedTexts.Select(l => l.Component.text).Join(" ");
			}
		}
	}


	[RequireComponent(typeof(Button))]
	public class AccessibleBypassPointerClickHandlerButton : AccessibleBypassComponent<Button>
	{
		[SerializeField]
		public UAP_BaseElement target;


		protected override void Start()
		{
			// The check runs before base.Start, so a target on this same GameObject throws even in
			// stub mode.
			if (target.gameObject == gameObject) throw new Exception("Target must be different from this gameobject");

			base.Start();
			component.onClick.AddListener(PointerClickHandlerTrigger);
		}

		private void PointerClickHandlerTrigger()
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(target.gameObject, data, ExecuteEvents.pointerClickHandler);
		}
	}


	public class AccessibleByPassPointerDownUpHandlerButton : AccessibleBypassComponent<Button>
	{
		[SerializeField]
		public UAP_BaseElement target;


		protected override void Start()
		{
			if (target.gameObject == gameObject) throw new Exception("Target must be different from this gameobject");

			base.Start();
			component.onClick.AddListener(PointerClickHandlerTrigger);
		}

		private void PointerClickHandlerTrigger()
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			// Sends pointer-down and then pointer-up to the target with the same event data,
			// rather than a click event.
			ExecuteEvents.Execute(target.gameObject, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(target.gameObject, data, ExecuteEvents.pointerUpHandler);
		}
	}
}
