/*
 * Keeps a StatState of snapshots, each holding labelled integer slots, and stores it under one key
 * in the injected profile storage. Slot reads and edits all go through the current snapshot, so a
 * current snapshot must exist before they are called. Snapshot methods select or remove entries by
 * index. Load replaces the whole state only when the key exists, Save writes the state back, and
 * DeleteSave is the only method that saves on its own.
 */
using System.Linq;
using UnityEngine;
using VALROVIA.Persistence;
using VALROVIA.StatSandbox;
using Zenject;
using TalreLin.AccountServices.Utilities;

namespace TalreLin.School.Activities.StatSandbox.Storage
{
	public class StatSaveMgr: MonoBehaviour
	{
		[Inject( Id = "Profile" )]
		readonly IFullDataStorage dataStorage;
		/// <summary>
		/// Ceiling that IncrementSlot clamps slot data to.
		/// </summary>
		const int hardLimitMax = 3000;

		[SerializeField]
		StatState state = new StatState();

		public const string StorageKey = "Stat_Snapshots";
		
		public int CurrentSnapshotSlotCount
		{
			get
			{
				var ss = this.state.Current; 
				// Returns 0 instead of throwing when there is no current snapshot.
				return ss == null ? 0 : state.Current.Slots.Count();
			}
		}

		public int SnapshotCount => state.Snapshots.Count();

		/// <summary>
		/// Also true when there is no current snapshot, because Sum then falls back to 0.
		/// </summary>
		public bool IsSumNull => Sum == 0;

		public int Sum => state.Current?.Sum ?? 0;

		public int MaxData => state.Current?.Max ?? 0;

		[SerializeField]
		int vignetteSize = 50;
		
		public StatState State => state;
		
		public StatLabel GetLabel( int slotIndex )
		{
			// Valid indexes run from 0 to the current snapshot's slot count minus one. Any other
			// index throws ArgumentOutOfRangeException.
			if ( slotIndex < 0 || slotIndex >= state.Current.Slots.Count() )
				throw new System.ArgumentOutOfRangeException( nameof( slotIndex ) );

			return state.Current.Slots.ElementAt( slotIndex ).label;
		}

		public int GetData( int slotIndex )
		{
			if ( slotIndex < 0 || slotIndex >= state.Current.Slots.Count() )
				throw new System.ArgumentOutOfRangeException( nameof( slotIndex ) );

			return state.Current.Slots.ElementAt( slotIndex ).data;
		}

		public StatSnapshot GetSnapshot( int idx )
		{
			if ( idx < 0 || idx >= state.Snapshots.Count() )
				throw new System.ArgumentOutOfRangeException( nameof( idx ) );

			return this.state.Snapshots.ElementAt( idx );
		}

		public void AddSlot( StatLabel label, int data = 0 )
		{
			state.Current.AddSlot( new StatSlot() { label = label, data = data } );
		}

		public void RenumberColors()
		{
			// Gives slots color indexes 0, 1, 2 and so on in slot order.
			int idx = 0;
			foreach ( var s in state.Current.Slots )
				s.label.idxColor = idx++;
		}

		public void RemoveSlotAt( int slotIndex )
		{
			state.Current.RemoveSlotAt( slotIndex );
		}

		public void IncrementSlot( int slotIndex, int num )
		{
			// Clamps data at 3000. With data 2990 and num 20, num becomes 10 and data ends at
			// 3000. Data already at 3000 or above is left as it is.
			var slt = state.Current.Slots.ElementAt( slotIndex );
			var d = slt.data;
			if ( d >= hardLimitMax )
				return;
			if ( d + num > hardLimitMax )
				num = hardLimitMax - d;
			slt.data += num;
		}

		public void DecrementSlot( int slotIndex, int num )
		{
			// Clamps data at 0. With data 5 and num 8, num becomes 5 and data ends at 0.
			var slt = state.Current.Slots.ElementAt( slotIndex );
			var d = slt.data;
			if ( d <= 0 ) return;
			if ( d - num < 0 )
				num = d;
			slt.data -= num;
		}

		// return 0 -> 1
		public float GetPercentOf( int labelIdx )
		{
			// Divides the slot's data by the sum as floats, so 30 out of 120 gives 0.25. A zero
			// sum or a missing current snapshot returns 0.
			var sum = state.Current?.Sum ?? 0;
			return sum == 0 ? 0.0f : state.Current.Slots.ElementAt( labelIdx ).data / (float)sum;
		}

		public void AddSnapshot( int idxSaveSlot )
		{
			state.AddSnapshot();
			// Makes the snapshot at the last index, count minus one, current right after adding.
			state.SetCurrentSnapshotIndex(state.Snapshots.Count()-1);    
		}

		public void Load()
		{
			// When the key is absent, the state already in memory is kept.
			if (dataStorage.HasKey(StorageKey)) {
				state = dataStorage.GetSafe<StatState>(StorageKey);
			}
		}
		
		public void SetCurrentSnapshot(int currentSnapshotIndex)
		{
			state.SetCurrentSnapshotIndex(currentSnapshotIndex);
		}

		public void Save()
		{
			dataStorage.Set(StorageKey, state);
		}
		
		public void DeleteSave( int idxToDelete )
		{
			// Checks the index before removing, then saves at once so the deletion is persisted.
			if ( idxToDelete < 0 || idxToDelete >= state.Snapshots.Count() )
				throw new System.ArgumentOutOfRangeException( nameof( idxToDelete ) );

			state.RemoveSnapshotAt(idxToDelete);
			Save();
		}
	}
}
