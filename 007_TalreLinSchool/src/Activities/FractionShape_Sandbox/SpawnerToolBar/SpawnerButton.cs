/*
 * Toolbar button that spawns its prefab where a drag out of it is released. Pressing arms a drag.
 * Leaving the button while armed shows the preview image and enables spawning, and re-entering
 * disables it, so releasing back over the button spawns nothing. OnEndDrag spawns if enabled and
 * resets the preview, and the background shows dragColor from drag start until pointer up.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Vector3 = UnityEngine.Vector3;

namespace TalreLin.School.Activities.FractionShape_Sandbox.SpawnerToolBar
{
    public class SpawnerButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Inject]                    private DiContainer factoryGameObject;
        [SerializeField]            private GameObject  prefabToSpawn;
        [SerializeField]            private Transform   rootSpawn;
        [SerializeField]            private Image       spawnImg;
        [SerializeField]            private Image       background;
        [SerializeField]            private Color       dragColor = Color.white;

        private                     bool startDrag;
        private                     bool spawnEnbaled;

        public                      event Action<GameObject> onSpawnGameObject;

        public void OnBeginDrag(PointerEventData eventData)
        {
            background.color = dragColor;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (spawnEnbaled)
            {
                // The preview follows the pointer's screen position only while spawning is
                // enabled.
                spawnImg.transform.position = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            startDrag = false;
            if (spawnEnbaled)
            {
                Spawn(eventData);
            }

            // Reset on every drag end, whether or not a spawn happened, so the next drag starts
            // with the preview hidden and back at its local origin.
            spawnEnbaled                     = false;
            spawnImg.transform.localPosition = Vector3.zero;
            spawnImg.gameObject.SetActive(false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            startDrag = true;
            spawnEnbaled = false;
            spawnImg.transform.localPosition = Vector3.zero;
            spawnImg.gameObject.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (startDrag)
            {
                spawnEnbaled = false;
                spawnImg.gameObject.SetActive(false);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (startDrag)
            {
                spawnEnbaled = true;
                spawnImg.gameObject.SetActive(true);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            background.color = Color.white;
        }

        protected virtual GameObject Spawn(PointerEventData eventData)
        {
            // Created through the Zenject container so its injected fields are filled, then
            // parented to rootSpawn and given unit scale.
            var go = factoryGameObject.InstantiatePrefab(prefabToSpawn);
            go.transform.SetParent(rootSpawn);
            go.transform.localScale = Vector3.one;
            var   t   = go.transform;
            var rt = t as RectTransform;
            if (rt != null)
            {
                // UI objects take the screen position directly; only local z is cleared
                // afterwards.
                rt.position  = eventData.position;
                var locPos = rt.localPosition;
                locPos.z               = 0;
                rt.localPosition = locPos;
              
            }
            else
            {
                // Non-UI objects are converted to world space through Camera.main, then local z is
                // zeroed.
                t.transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
                var pos = t.localPosition;
                pos.z                = 0;
                t.localPosition      = pos;
            }

            // Listeners get the object after it is placed; subclasses that override Spawn run
            // their own setup after this fires.
            onSpawnGameObject?.Invoke(go);
            return go;
        }
    }
}
