using System;
using TalreLin.School.Core.Tools.EntitySystem;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Model
{
    /// <summary>
    /// Counts the cubes on the table per place as they are handed out and given back (a child of the entity manager).
    /// </summary>
    public class PlaceValueNumberModel : MonoBehaviour, IEntityAdditionHandler<Entity.PlaceValueCube>, IEntityRemovalHandler<Entity.PlaceValueCube>
    {
        private readonly PlaceValueNumber number = new PlaceValueNumber();

        public event Action<PlaceValue> onPlaceValueChanged;

        public PlaceValue GetPlaceValue(int place)
        {
            return number.GetPlaceValue(place);
        }

        public void OnEntityAdded(Entity.PlaceValueCube entity)
        {
            Change(entity.Place, 1);
        }

        public void OnEntityRemoved(Entity.PlaceValueCube entity)
        {
            Change(entity.Place, -1);
        }

        private void Change(int place, int amount)
        {
            number.AddValue(place, amount);
            onPlaceValueChanged?.Invoke(number.GetPlaceValue(place));
        }
    }
}
