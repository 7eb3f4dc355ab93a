/*
 * Spawner button that carries a CircleFractionConfig, shows its sprite on both icons and applies
 * it to the CircleFractionConfigurator of each spawned circle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VALROVIA.FractionTool.Circle;

namespace TalreLin.School.Activities.FractionShape_Sandbox.SpawnerToolBar
{
    public class SpawnerCircleButton : SpawnerButton
    {
        [SerializeField]       CircleFractionConfig circleConfig;
        [SerializeField]       Image                icon;
        [SerializeField]       Image                dragIcon;

        public void SetConfig(CircleFractionConfig _conf)
        {
            // A null config is ignored, keeping the current config and sprites.
            if (_conf != null)
            {
                circleConfig    = _conf;
                icon.sprite         = _conf.CircleSprite;
                dragIcon.sprite = _conf.CircleSprite;
            }
        }

        protected override GameObject Spawn(PointerEventData eventData)
        {
            // The base call has already raised onSpawnGameObject, so listeners see the circle
            // before it is configured.
            var go = base.Spawn(eventData);

            var cfg = go.GetComponentRecu<CircleFractionConfigurator>();
            if (cfg != null && circleConfig != null)
            {
                cfg.circleConfig = circleConfig;
                cfg.ConfigureCircle();
            }

            return go;
        }
    }
}
