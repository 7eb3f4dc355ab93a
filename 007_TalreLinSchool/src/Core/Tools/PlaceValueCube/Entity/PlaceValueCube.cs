/*
 * Represents one place-value cube. It keeps its place, color and size, and it pushes the color and
 * size to its renderer's shader through a material property block. Unity pointer and drag
 * callbacks are re-raised as C# events that carry the cube itself. Property writes made before
 * Awake are stored and applied in Start; pool clones created inactive get their look this way when
 * they are first enabled. The pool manager sets the active flag and gameObjectCache, and on
 * release it resets the color to originalColor.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    using TalreLin.CameraPerspective.Scripts;

    using TalreLin.School.Stickers.Views.Movable;
    using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;

    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(Movable))]
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(TransformPerspective))]
    public class PlaceValueCube : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        [Range(0, 6)]
        private int place;

        [SerializeField]
        private Movable movable;

        [SerializeField]
        private BoxCollider collider;

        [SerializeField]
        private MeshRenderer renderer;

        [SerializeField]
        private TransformPerspective transformPerspective;

        [UnityEngine.SerializeField]
        internal PlaceValueEntityAnimation animation;

        [SerializeField]
        internal Color color;

        [SerializeField]
        internal Color originalColor;

        [SerializeField]
        internal Vector3 size;

        internal GameObject gameObjectCache;

        /// <summary>
        /// True while the pool has handed this cube out. The pool skips active cubes when
        /// allocating, and the entity manager lists only active ones.
        /// </summary>
        internal bool active;

        internal bool landing;

        internal bool grouped;

        internal Controllers.PlaceValueEntityGroup group;

        public int Place => place;

        public Color Color => color;
        public Color OriginalColor => originalColor;
        public Vector3 Size => size;

        public TransformPerspective TransformPerspective => transformPerspective;

        /// <summary>
        /// Created on the first write. A property block overrides the color and size values for
        /// this renderer only and leaves the shared material unchanged.
        /// </summary>
        private MaterialPropertyBlock propertyBlock;

        private DG.Tweening.Tweener punchTween;

        private bool initialized;

        /// <summary>
        /// Set when SetProperties runs before Awake or without a renderer, so that Start replays
        /// the stored values.
        /// </summary>
        private bool deferredProperties;

        public delegate void PlaceValueCubeEvent(PlaceValueCube cube, PointerEventData eventData);
        public event PlaceValueCubeEvent onDown, onUp, onClick, onBeginDrag, onDrag, onEndDrag;

        private void Awake()
        {
            initialized = true;
        }

        private void Start()
        {
            // Fills any reference not assigned in the inspector. This has to happen before the
            // deferred properties are applied below, because they need the renderer.
            collider = collider ?? GetComponent<BoxCollider>();
            movable = movable ?? GetComponent<Movable>();
            renderer = renderer ?? GetComponent<MeshRenderer>();

            if(deferredProperties)
            {
                SetProperties(place, color, size);
            }
        }

        private void OnDestroy()
        {
            propertyBlock = null;
        }

        /// <summary>
        /// Always stores the values, but they reach the renderer only once Awake has run and a
        /// renderer exists. Example: the pool calls this on an inactive clone whose Awake has not
        /// run, so deferredProperties is set, and Start applies the values when the clone is first
        /// activated.
        /// </summary>
        public void SetProperties(int place, Color color, Vector3 size)
        {
            propertyBlock = propertyBlock ?? new MaterialPropertyBlock();
            this.place = place;
            this.color = color;
            this.size = size;

            if (initialized && renderer)
            {
                propertyBlock.SetColor(PlaceValueShaderUtility.colorId, color);
                propertyBlock.SetFloat(PlaceValueShaderUtility.sizeXId, size.x);
                propertyBlock.SetFloat(PlaceValueShaderUtility.sizeYId, size.y);
                propertyBlock.SetFloat(PlaceValueShaderUtility.sizeZId, size.z);

                renderer.SetPropertyBlock(propertyBlock);
            }
            else
            {
                deferredProperties = true;
            }
        }

        /// <summary>
        /// Writes the color straight to the renderer without the deferral that SetProperties uses.
        /// Size entries already in the block stay as they are.
        /// </summary>
        public void SetColor(Color color)
        {
            this.color = color;

            propertyBlock = propertyBlock ?? new MaterialPropertyBlock();
            propertyBlock.SetColor(PlaceValueShaderUtility.colorId, color);

            renderer.SetPropertyBlock(propertyBlock);
        }

        /// <summary>
        /// Reapplies inspector edits, but only after Awake has run; validation passes before that
        /// are skipped.
        /// </summary>
        private void OnValidate()
        {
            if(initialized)
            {
                SetProperties(place, color, size);
            }
        }

        /// <summary>
        /// Each pointer handler forwards to its matching event with this cube as the sender, so one
        /// listener can serve many cubes.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke(this, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onDown?.Invoke(this, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            onUp?.Invoke(this, eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            onBeginDrag?.Invoke(this, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onEndDrag?.Invoke(this, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            onDrag?.Invoke(this, eventData);
        }
    }
}
