/*
 * Applies the active color mode to the place-value cubes and tells child handlers when the mode
 * changes. A new cube is recolored at once without animation. A mode change, made by calling
 * SetColorMode or by editing the field in the inspector during play, fades every managed cube to
 * the mode's color before notifying the handlers.
 */
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public class PlaceValueEntityColorManager : MonoBehaviour, IEntityAdditionHandler<Entity.PlaceValueCube>
    {
        [SerializeField]
        private PlaceValueEntityColorMode colorMode;
        [SerializeField]
        private PlaceValueEntityManager entityManager;

        private IPlaceValueEntityColorModeHandler[] modeHandlers;

        private void Start()
        {
            // Handlers are gathered once here, so a handler added under this object later is never
            // notified. Until Start runs, the array is null.
            modeHandlers = GetComponentsInChildren<IPlaceValueEntityColorModeHandler>();
        }

        public void OnEntityAdded(Entity.PlaceValueCube entity)
        {
            // Only a cube in Normal mode that already shows its original color is skipped. Any
            // other new cube is set to the mode's color immediately, with no fade.
            if (colorMode != PlaceValueEntityColorMode.Normal || !entity.color.Equals(entity.originalColor))
            {
                SetEntityColorMode(colorMode, entity, false);
            }
        }

        private void OnValidate()
        {
            // OnValidate also fires in edit mode and can fire before Start. The guard applies
            // inspector changes only while playing and only once the handler array exists.
            if (Application.isPlaying && modeHandlers != null)
            {
                SetColorMode(colorMode);
            }
        }

        public void SetColorMode(PlaceValueEntityColorMode colorMode)
        {
            this.colorMode = colorMode;

            foreach (var entity in entityManager.GetEntities())
            {
                SetEntityColorMode(colorMode, entity, true);
            }

            foreach (var handler in modeHandlers)
            {
                handler.OnPlaceValueEntityColorModeChanged(colorMode);
            }
        }

        public PlaceValueEntityColorMode GetColorMode()
        {
            return colorMode;
        }

        private static void SetEntityColorMode(PlaceValueEntityColorMode mode, Entity.PlaceValueCube entity, bool animated = true)
        {
            // A mode matched by neither case leaves this zero-initialized Color, which is
            // transparent black.
            Color color = new Color();
            switch (mode)
            {
                case PlaceValueEntityColorMode.Normal:
                    color = entity.originalColor;
                    break;
                case PlaceValueEntityColorMode.BlackAndWhite:
                    color = Color.white;
                    break;
            }
            if (animated)
            {
                entity.animation.StartColor(color);
            }
            else
            {
                entity.SetColor(color);
            }
        }
    }
}
