/*
 * Tracks every valuable in the scene and sums their values. It notifies addition and removal
 * handler components on the same GameObject. Entities enter the list through CreateEntity, slicer
 * creations and aggregate explosions. They leave it through slicer destruction, eating,
 * aggregation and the destroy methods. Awake must run before any entity is added, because the
 * handler arrays and slicer listeners are set up there.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.EntitySystem
{
	public class ValuableEntityManager : MonoBehaviour
	{
		[Inject]
		private IInstantiator factory;

		[SerializeField]
		private NumsSlicer numsSlicer;

		private List<ValuableBase> valuables = new List<ValuableBase>();

		private IEntityRemovalHandler<ValuableBase>[] removalHandlers;

		private IEntityAdditionHandler<ValuableBase>[] additionHandlers;
		
		private void Awake()
		{
			// GetComponents only searches this GameObject, so handlers placed on children or other
			// objects are never called.
			removalHandlers = GetComponents<IEntityRemovalHandler<ValuableBase>>();
			additionHandlers = GetComponents<IEntityAdditionHandler<ValuableBase>>();	
			
			numsSlicer.m_EvtSlice.AddListener(OnNoomSlicerCreatedNoom);
			numsSlicer.m_EvtDestroy.AddListener(OnBeforeNoomSlicerDestroysNoom);
		}
		
		public IEnumerable<ValuableBase> GetEntities()
		{
			return valuables;
		}

		public int GetEntitiesCount()
		{
			return valuables.Count;
		}

		public int GetTotalValueInScene()
		{
			// The sum of IntValue over the list, recomputed on every call; e.g. values 10, 5 and 1
			// give 16. An empty list gives 0.
			int totalValue = 0;
			foreach (ValuableBase valuableBase in valuables)
			{
				totalValue += valuableBase.IntValue;
			}
			return totalValue;
		}

		private void AddEntity(ValuableBase valuableBase)
		{
			// first hack : if its a noom register it also for every noom eat info.
			NumsEater numsEater = valuableBase.GetComponent<NumsEater>();
			if (numsEater != null)
				numsEater.m_EvtBeforeEating.AddListener(OnBeforeNoomsEat);

			
			valuables.Add(valuableBase);

			var Aggreate = valuableBase.gameObject.GetComponentInChildren<ValuablesAggregate>();
			if (Aggreate != null)
			{
				Aggreate.aggregateEvent.AddListener(OnValuablesAggregate);
				Aggreate.exploseEvent.AddListener(OnValuablesExplose);
			}
			
			foreach (var handler in additionHandlers)
			{
				handler.OnEntityAdded(valuableBase);
			}
		}
		
		private void OnValuablesAggregate(ValuablesAggregate _valuableRoot, List<Valuable> _valuables)
		{
			// Once merged, the listed members stop counting toward the total value and are no
			// longer reported as entities.
			foreach (Valuable valuable in _valuables)
			{
				RemoveEntity(valuable);
			}
		}
		
		private void OnValuablesExplose(ValuablesAggregate _valuableRoot, List<Valuable> _valuables)
		{
			// Members freed by an explosion are tracked again and get new aggregate and eater
			// listeners.
			foreach (Valuable valuable in _valuables)
				AddEntity(valuable);
		}

		public ValuableBase CreateEntity(int amount, ValuableBase outPutPrefab)
		{
			// Instantiating through Zenject's IInstantiator lets the new object receive its
			// injections. The value is set before AddEntity, so addition handlers already see the
			// final amount.
			var task = factory.InstantiatePrefab(outPutPrefab);
			ValuableBase obj = task.GetComponent<ValuableBase>();
			obj.SetValue(amount, easing: 1000);
			AddEntity(obj);
			return obj;
		}

		private void OnNoomSlicerCreatedNoom(Nums.Scripts.Nums noom)
		{
			var fvaluable = noom.GetComponent<ValuableBase>();
			AddEntity(fvaluable);
		}

		private void OnBeforeNoomSlicerDestroysNoom(Nums.Scripts.Nums noom)
		{
			var fvaluable = noom.gameObject.GetComponent<ValuableBase>();
			RemoveEntity(fvaluable);
		}

		private void OnBeforeNoomsEat(Nums.Scripts.Nums noom)
		{
			var fvaluable = noom.gameObject.GetComponent<ValuableBase>();
			RemoveEntity(fvaluable);
		}

		public void RemoveEntity(ValuableBase entity)
		{
			// Handlers run before the entity leaves the list, so they still find it in GetEntities
			// and in the total value.
			foreach (var removalHandler in removalHandlers)
			{
				removalHandler.OnEntityRemoved(entity);
			}
				
			valuables.Remove(entity);
			var valuableaggregate = entity.gameObject.GetComponentInChildren<ValuablesAggregate>();
			if (valuableaggregate != null)
			{
				valuableaggregate.aggregateEvent.RemoveListener(OnValuablesAggregate);
				valuableaggregate.exploseEvent.RemoveListener(OnValuablesExplose);
			}
			
		}

		public void DestroyEntity(ValuableBase entity)
		{
			RemoveEntity(entity);
			Destroy(entity.gameObject);
		}

		public void DestroyAll()
		{
			// Iterates backwards because DestroyEntity removes items from the same list; a forward
			// loop would skip elements.
			for (var i = valuables.Count - 1; i >= 0; i--)
			{
				var fv = valuables[i];
				DestroyEntity(fv);
			}

			valuables.Clear ();
		}

		private void OnDestroy ()
		{
			// Detaches from the slicer so it does not keep calling into a destroyed manager.
			numsSlicer.m_EvtSlice.RemoveListener (OnNoomSlicerCreatedNoom);
			numsSlicer.m_EvtDestroy.RemoveListener (OnBeforeNoomSlicerDestroysNoom);
		}
	}
}
