/*
 * Shows a row of hearts that together display a health value from 0 to 1. The public and inspector
 * fields are polled in Update against their *Old copies, so changing heartCount, health or
 * healthByHeartCount at runtime is applied through the matching setter. Each setter stores the new
 * value as the old one, which keeps it from being applied again. Hearts are child HeartView
 * objects that are spawned or removed to match heartCount, and each heart's fill is set to its
 * share of the total health.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.Entities.Attributes;
using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.CardLine.View.Heart
{

	public class HeartCounterView : MonoBehaviour {

		#region Inspector Values

			[Header("Dependencies")]
			[SerializeField]
			GridLayoutGroup layoutGroup;
			[SerializeField]
			HeartView heartViewPrefab;

			[ReadOnlyInInspector]
			[SerializeField]
			List<HeartView> heartViews;

			[SerializeField]
			bool animateHeartCount;
			[SerializeField]
			bool animateHealth;

			[Header("Parameters")]
			[SerializeField]
			int heartCount = 3;

			[SerializeField]
			float animateHeartSpawnAnimationDuration = 1f;
			[SerializeField]
			float animateHeartDestroyAnimationDuration = 1f;

			[Range(0f, 1f)]
			public float health = 1f;

		#endregion

		#region Cacheless Values

			// (these values updates their respective values in some setter by context)

			public int healthByHeartCount = 0;

		#endregion

		#region Internal Values

			/// <summary>
			/// Reused across calls and cleared at the start of each SetHealth.
			/// </summary>
			readonly List<float> percentages = new List<float>();
			int heartCountOld;
			float healthOld;
			int healthByHeartCountOld;

		#endregion

		#region Monobehaviour

			void Start ()
			{
				// Starts from the hearts already placed as children. If heartCount differs from
				// their number, the first Update adds or removes hearts to match.
				heartViews = GetComponentsInChildren<HeartView>().ToList();
				heartCountOld = heartViews.Count;

				SetHealth(health, false);
			}

			void Update ()
			{
				// The count is updated first, so the health pass afterwards spreads over the new
				// set of hearts.
				UpdateHearthCount();
				UpdateHealth();
				UpdateHealthByHeartCount();
			}

		#endregion

		#region Update

			void UpdateHealthByHeartCount ()
			{
				if (healthByHeartCount != healthByHeartCountOld)
				{
					SetHealthFromHeartCount(healthByHeartCount, animateHealth);
				}
			}

			void UpdateHealth ()
			{
				if (health != healthOld)
				{
					SetHealth(health, animateHealth);
				}
			}

			void UpdateHearthCount ()
			{
				if (heartCount != heartCountOld)
				{
					SetHeartCount (heartCount, animateHeartCount);
					SetHealth (health, animateHealth);
				}
			}

		#endregion

		#region Behaviour

			public void SetHealth (float health, bool animate)
			{
				this.health = health;

				if (heartCount > 0)
				{
					// Health is split into equal slices, one per heart. For example, with 3 hearts
					// and a health of 0.5, each slice is about 0.333 and the percentages are
					// 0.333, 0.167 and 0. Dividing each by the slice gives heart fills of 1, 0.5
					// and 0. With no hearts, only the value is stored.
					float healthPerHeart = 1 / (float) heartCount;

					percentages.Clear ();

					float tmpHealth = health;

					for (int i = 0; i < heartViews.Count; i++)
					{
						percentages.Add (tmpHealth > healthPerHeart ? healthPerHeart : tmpHealth);

						tmpHealth -= healthPerHeart;
						tmpHealth = (tmpHealth < 0) ? 0 : tmpHealth;
					}

					int heartId = 0;

					foreach (var percentage in percentages)
					{
						heartViews [heartId].SetHealth (percentage / healthPerHeart, animate);
						heartId++;
					}
				}

				healthOld = health;
			}

			public void SetHealthFromHeartCount(int healthByHeartCount, bool animate = false)
			{
				// The count is clamped to the number of hearts and turned into a fraction. For
				// example, 2 of 3 gives a health of about 0.667, which fills the hearts 1, 1 and
				// 0.
				healthByHeartCount = Mathf.Clamp(healthByHeartCount, 0, heartCount);

				float health = healthByHeartCount / (float)heartCount;

				SetHealth(health, animate);

				this.healthByHeartCount = healthByHeartCount;
				healthByHeartCountOld = healthByHeartCount;
			}

			public void SetHeartCount (int heartCount, bool animate = false)
			{
				// Negative counts become 0. The difference from the previous count decides how
				// many hearts are removed from the end or added.
				heartCount = (heartCount < 0) ? 0 : heartCount;
				this.heartCount = heartCount;

				int deltaHeart = heartCount - heartCountOld;

				for (int i = 0; i < System.Math.Abs (deltaHeart); i++)
				{
					if (deltaHeart < 0 && heartViews.Count > 0)
					{
						HeartView heartView = heartViews [heartViews.Count - 1];
						heartViews.Remove (heartView);
						
						// Without animation the heart disappears at once. Otherwise its
						// DestroyAnimation drains the fill and then destroys the heart itself.
						if (!animate)
							Destroy (heartView.gameObject);
						else
							heartView.StartCoroutine (heartView.DestroyAnimation (animateHeartDestroyAnimationDuration, true));
					}
					else
					{
						if (heartViewPrefab)
						{
							HeartView previous = (heartViews.Count > 0) ? heartViews [heartViews.Count - 1] : null;
							var heartView = Instantiate (heartViewPrefab);

							heartViews.Add (heartView);
							heartView.transform.SetParent (transform, false);

							if (animate)
								heartView.StartCoroutine (heartView.SpawnAnimation(animateHeartSpawnAnimationDuration));

							// The new last heart takes over the previous last heart's partial
							// fill, and that heart becomes full. For example, hearts at 1 and 0.5
							// become 1, 1 and 0.5.
							if (previous)
							{
								heartView.health = previous.health;
								previous.health = 1f;
							}
						}
					}
				}

				heartCountOld = heartCount;
			}

			public void Bump (float duration = 0f)
			{
				// A duration of 0 falls back to the spawn animation duration.
				duration = (duration == 0)
					? animateHeartSpawnAnimationDuration
					: duration;

				foreach (HeartView view in heartViews)
				{
					view.StartCoroutine (view.SpawnAnimation (duration));
				}
			}

			public float GetHealth ()
			{
				return health;
			}

			public int GetHealthFromHeartCount ()
			{
				return healthByHeartCount;
			}

			public int GetHeartCount ()
			{
				return heartCount;
			}

		#endregion

	}

}
