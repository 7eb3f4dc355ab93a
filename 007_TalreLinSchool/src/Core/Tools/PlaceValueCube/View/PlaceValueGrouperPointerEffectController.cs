/*
 * Shows particle effects that follow a group of cubes while the grouper drags it, and swaps them
 * for a burst when the group completes. The grouper's handler interfaces drive it through begin,
 * drag, end and complete callbacks. Every callback keys its effect by the group's first member, so
 * all four must see the same first member for an effect to be found. The dictionary holds at most
 * one live effect per first member. Lookups that find no entry do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Tools.PlaceValueCube.Controllers;
using TalreLin.Views;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueGrouperPointerEffectController : MonoBehaviour, PlaceValueEntityGrouper.IBeginGroupDragHandler, PlaceValueEntityGrouper.IGroupHandler, PlaceValueEntityGrouper.IDragGroupHandler, PlaceValueEntityGrouper.IEndGroupDragHandler, PlaceValueEntityGrouper.IGroupCompleteHandler
    {
        [SerializeField]
        private ParticleSystem dragMagnetParticlesPrefab;
        [SerializeField]
        private ParticleSystem dragSuperMagnetParticlesPrefab;
        [SerializeField]
        private ParticleSystem particleEndPrefab;

        [SerializeField]
        private Camera camera;

        /// <summary>
        /// Keyed by a group's first member, which holds the effect created at drag start. Entries
        /// are removed when the drag ends or the group completes.
        /// </summary>
        private Dictionary<Entity.PlaceValueCube, ParticleSystem> effects = new Dictionary<Entity.PlaceValueCube, ParticleSystem>();

        public void OnBeginDragHandler(PlaceValueEntityGroup group, PointerEventData data) 
        {
            // An effect is only made when fewer members are counted than the group holds.
            if (group.count < group.members.Length)
            {
                Entity.PlaceValueCube first = group.members.First();
                CreateGrouperEffect(group);
                UpdateEntityEffectPosition(first, data);
            }
        }

        public void OnDragGroupHandler(PlaceValueEntityGroup group, PointerEventData data)
        {
            Entity.PlaceValueCube first = group.members.First();
            UpdateEntityEffectPosition(first, data);
        }
        
        public void OnEndGroupDragHandler(PlaceValueEntityGroup group, PointerEventData data)
        {
            Entity.PlaceValueCube first = group.members.First();
            FadeAndRemoveEffect(first);
        }


        public void OnGroupCompleteHandler(PlaceValueEntityGroup group)
        {
            Entity.PlaceValueCube first = group.members.First();
            CreateGrouperCompleteEffect(first);
        }
        
        private void CreateGrouperEffect(PlaceValueEntityGroup group)
        {
            // Exactly ten members get the normal magnet effect and more than ten get the stronger
            // one. Groups under ten get no effect, so the later callbacks find nothing to update.
            if (group.members.Length == 10)
            {
                // Dictionary.Add throws if this member already has an effect, so each begin must
                // be matched by an end or complete first.
                effects.Add(group.members.First(), Instantiate(dragMagnetParticlesPrefab));
                
            }
            else if (group.members.Length > 10)
            {
                effects.Add(group.members.First(), Instantiate(dragSuperMagnetParticlesPrefab));
            }
        }
        
        private void FadeAndRemoveEffect(Entity.PlaceValueCube entity)
        {
            if (effects.ContainsKey(entity))
            {
                var particleSystem = effects[entity];
                particleSystem.Stop();
                Destroy(particleSystem.gameObject);
                effects.Remove(entity);
            }
        }
        
        private void UpdateEntityEffectPosition(Entity.PlaceValueCube entity, PointerEventData data)
        {
            if (effects.ContainsKey(entity))
            {
                var particleSystem = effects[entity];
                // Converts the pointer's screen position to world space, then pins it to z = 0 so
                // the effect stays on the cubes' plane.
                var pos = camera.ScreenToWorldPoint(data.position);
                pos.z = 0;
                particleSystem.transform.position = pos;
            }
        }
        
        private void CreateGrouperCompleteEffect(Entity.PlaceValueCube entity)
        {
            if (effects.ContainsKey(entity))
            {
                var particle = effects[entity];
                // The position is read before the drag effect is destroyed, so the burst appears
                // where the drag ended.
                var pos = particle.transform.position;
                effects.Remove(entity);
                Destroy(particle.gameObject);
                // The burst is placed at z = 10, not on the z = 0 plane used while dragging.
                pos.z = 10;
                var instantiatedParticle = Instantiate(particleEndPrefab);
                instantiatedParticle.transform.position = pos;
            }
        }
    }
}
