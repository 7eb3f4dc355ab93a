using System.Collections.Generic;
using System.Linq;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    /// <summary>
    /// Same-place cubes moved and traded together; members[0] leads, the first count slots are filled.
    /// </summary>
    public class PlaceValueEntityGroup
    {
        public Entity.PlaceValueCube[] members;

        public int count;

        public int place;

        public bool dragging;

        public PlaceValueEntityGroup(Entity.PlaceValueCube entity) : this(new[] { entity })
        {
        }

        public PlaceValueEntityGroup(IEnumerable<Entity.PlaceValueCube> entities)
        {
            members = entities.ToArray();
            count = members.Length;
            place = members[0].Place;
            foreach (var member in members)
            {
                member.group = this;
            }
        }

        /// <summary>
        /// An empty group of the given capacity led by the leader.
        /// </summary>
        public PlaceValueEntityGroup(Entity.PlaceValueCube leader, int capacity)
        {
            members = new Entity.PlaceValueCube[capacity];
            members[0] = leader;
            count = 1;
            place = leader.Place;
            leader.group = this;
        }

        public IEnumerable<Entity.PlaceValueCube> Members()
        {
            return members.Take(count);
        }

        public bool ContainsEntity(Entity.PlaceValueCube entity)
        {
            return Members().Contains(entity);
        }
    }
}
