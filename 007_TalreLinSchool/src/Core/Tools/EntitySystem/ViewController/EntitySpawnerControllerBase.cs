/*
 * Connects pipe buttons to a typed spawner. Awake registers the controller with its manager and
 * casts the serialized spawner to the typed one. Button events lead to SpawnFromButton. That
 * method first sizes the spawn bounds from the button position and the camera, then calls
 * SpawnIntoBounds. Typed input is checked against GetSpawnableAmount first. If it falls short, the
 * button shakes and a dialog explains the limit, and only the remaining amount is spawned after
 * the dialog answers. Spawn exceptions are caught and shown as a button shake.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Tools.EntitySystem.EntityType;
using TalreLin.School.Core.Tools.EntitySystem.Manager;
using TalreLin.School.Core.Tools.EntitySystem.Spawner;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Tools.PlaceValueCube.Controllers;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;
using TalreLin.AccountServices.Localization;
using TalreLin.AccountServices.UserDialog;
using TalreLin.AccountServices.UserDialog.Choice;


namespace TalreLin.School.Core.Tools.EntitySystem.ViewController
{
	public abstract class EntitySpawnerControllerBase<T> : MonoBehaviour, 
		IInteractionController, 
		IEntitySpawnerController<T>
		where T : MonoBehaviour
	{
		/// <summary>
		/// Each of these fields is filled by Zenject; only the control panel manager may stay null.
		/// </summary>
		[Inject] private EntitySpawnerControllerManager controllerManager;
		[Inject] protected ControlPanelInputPipeController pipeController;
		[Inject] protected IUserDialogManager userDialog;
		[Inject(Optional = true)] private ControlPanelManager controlPanelManager;
		
		[SerializeField]
		protected new Camera camera;
		
		/// <summary>
		/// Serialized as the non-generic base; currentSpawner is the typed view of it and stays
		/// null if the object isn't an EntitySpawnerBase&lt;T&gt;.
		/// </summary>
		[SerializeField]
		private EntitySpawnerBase spawner;
		protected EntitySpawnerBase<T> currentSpawner;

		[SerializeField]
		protected T outputPrefab;
		
		[SerializeField]
		private Vector2 spawnBoundsOffset = new Vector2(0, 0);
		
		[SerializeField]
		private Vector2 spawnBoundsScreenPercentage = new Vector2(0.25f, 0.25f);
		
		[SerializeField] 
		[FormerlySerializedAs("vaulableType")]
		private EntityType.EntityType valuableType;
			
		protected readonly List<IPipeButton> pipeButtons = new List<IPipeButton>();

		protected Bounds bounds;
		public EntityType.EntityType ValuableType
		{
			get { return valuableType; }
		}

		public event InteractionEvent OnInteractionStart;

		public event InteractionEvent OnInteractionEnd;

		private string Ok => LegacyLocalizationManager.Get("TalreLin.Ok");
		
		private string PipeGlobalLimit(int max) =>
			LegacyLocalizationManager.Get(
				"School.PlaceValue.Builder.PipeGlobalLimit",
				max.ToString());

		private string PipeLimitReached =>
			LegacyLocalizationManager.Get(
				"School.PlaceValue.Builder.PipeLimitReached");

		public System.Type PrefabType
		{
			get { return typeof(T); }
		}

		public List<IPipeButton> PipeButtons
		{
			get { return pipeButtons; }
		}

		private string PipeRemaining(int remaining)
		{
			// 0 gives the limit-reached text and 1 the singular text; every other count, negative
			// ones included, uses the plural text.
			switch (remaining)
			{
				case 0:
					return PipeLimitReached;
				case 1:
					return LegacyLocalizationManager.Get(
						"School.PlaceValue.Builder.PipeRemainingSingular",
						remaining.ToString());
				default:
					return LegacyLocalizationManager.Get(
						"School.PlaceValue.Builder.PipeRemainingPlural",
						remaining.ToString());
			}
		}

		public void RegisterPipeButton(IPipeButton button)
		{
			// Duplicates are ignored so the handlers are never attached twice to the same button.
			if (pipeButtons.Contains(button))
				return;
			
			pipeButtons.Add(button);
			button.onClick += OnPipeClicked;
			button.onCreateByClick += OnCreateByClick;
			button.onCreateByInput += OnCreateByInput;
		}

		public void UnRegisterPipeButton(IPipeButton button)
		{
			if (!pipeButtons.Contains(button))
				return;

			pipeButtons.Remove(button);
			button.onClick -= OnPipeClicked;
			button.onCreateByClick -= OnCreateByClick;
			button.onCreateByInput -= OnCreateByInput;
		}

		protected virtual void Awake()
		{
			controllerManager.Register(this);
			currentSpawner = spawner as EntitySpawnerBase<T>;
		}

		protected virtual void OnDestroy()
		{
			controllerManager.UnRegister(this);
			// Unhooks every registered button but leaves the list as it is.
			foreach (IPipeButton button in pipeButtons)
			{
				button.onClick -= OnPipeClicked;
				button.onCreateByClick -= OnCreateByClick;
				button.onCreateByInput -= OnCreateByInput;
			}
			
		}

		protected virtual void SpawnMultiple(int value, IPipeButton currentBtn)
		{
			// Spawns value separate entities, each carrying the button's own Value, so the total
			// added is value times button.Value.
			for (int i = 0; i < value; i++)
			{
				SpawnFromButton(currentBtn);
			}
		}

		protected virtual void OnPipeClicked(IPipe button)
		{
			if(controlPanelManager != null)
				controlPanelManager.GetControlPanel("Options").SetVisible(false);
		}

		protected virtual void OnCreateByClick(IPipeButton button)
		{
			// Both interaction events fire at once, before the value check, so listeners see a
			// click even when nothing is spawned.
			OnInteractionStart?.Invoke(this);
			OnInteractionEnd?.Invoke(this);

			if (button.Value <= 0)
				return;

			try
			{
				SpawnFromButton(button);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				Shake(button);
			}
		}

		protected void OnCreateByInput(IPipeButton button, int value)
		{
			if (value <= 0)
				return;

			// For example, with max 100, a total of 95 and a request of 10, available is 5. The
			// button shakes, the dialog shows, and 5 spawns follow once it answers. With available
			// 0, only the dialog appears.
			int available = currentSpawner.GetSpawnableAmount(value);
			if (available < value)
			{
				Shake(button);
				
				userDialog.RequestChoice(
						"",
						PipeGlobalLimit(spawner.CurrentSettings.max) + "\n" +
						PipeRemaining(available),
						Ok)
					.Subscribe(choice =>
					{
						if (available > 0)
						{
							value = available;
							try
							{
								SpawnMultiple(value, button);
							}
							catch
							{
								Shake(button);
							}
						}
					});
			}
			else
			{
				// Here available equals value, so the requested amount is spawned unchanged.
				value = available;
				try
				{
					SpawnMultiple(value, button);
				}
				catch
				{
					Shake(button);
				}
			}
		}

		protected void SetBounds(IPipeButton button)
		{
			Vector3 btnPos = button.Transform.position;
			btnPos.z = 0;

			Vector3 center = bounds.center;
			// Horizontally follows the button, while vertically it sits at world y 0 plus the
			// offset; the z values of center and extents are kept from the previous bounds.
			center.x = btnPos.x + spawnBoundsOffset.x;
			center.y = 0 + spawnBoundsOffset.y;

			// Half-sizes are fractions of the orthographic view; e.g. size 5, aspect 16/9 and 0.25
			// give extents of about 2.22 by 1.25.
			float width = camera.orthographicSize * camera.aspect * spawnBoundsScreenPercentage.x;
			float height = camera.orthographicSize * spawnBoundsScreenPercentage.y;

			Vector3 ext = bounds.extents;
			ext.x = width;
			ext.y = height;
			bounds.extents = ext;
			bounds.center = center;
		}

		protected virtual void SpawnFromButton(IPipeButton button)
		{
			SetBounds(button);
			Vector3 btnPos = button.Transform.position;
			currentSpawner.SpawnIntoBounds(outputPrefab, new Vector3(btnPos.x, btnPos.y), bounds, button.Value);
		}

		public virtual T SpawnAtPos(Vector3 position, int amount = 1)
		{
			// Goes through Spawn rather than SpawnIntoBounds, so there is no max check and no
			// tween here.
			T value = currentSpawner.Spawn(outputPrefab, amount);
			value.transform.position = position;
			return value;
		}

		protected void Shake(IPipeButton button)
		{
			Transform target = button.Transform;
			// Killing running tweens first keeps repeated shakes from stacking and drifting the
			// button away from its place.
			target.DOKill();
			target.DOShakePosition(0.4f, 8, 50, 90, false, true);
		}
	}
}
