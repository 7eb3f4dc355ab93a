using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// Valuables merged into one: tells of the parts when they merge and when the aggregate explodes into them again.
    /// </summary>
    public class ValuablesAggregate : MonoBehaviour
    {
        public UnityEvent<ValuablesAggregate, List<Valuable>> aggregateEvent = new UnityEvent<ValuablesAggregate, List<Valuable>>();

        public UnityEvent<ValuablesAggregate, List<Valuable>> exploseEvent = new UnityEvent<ValuablesAggregate, List<Valuable>>();
    }
}
