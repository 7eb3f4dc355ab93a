/*
 * Turns a press on the 3D scene into a dice command each frame. On Android and iPhone each touch
 * that begins is handled, and on other platforms a left mouse press is handled. Presses over UI
 * are dropped; otherwise a ray from the main camera is stored in the ray field and TouchCollider
 * casts it. A hit on an object with a Dice in its parents goes to DiceMain.TouchDice, and a hit on
 * anything else makes DiceMain roll all dice.
 */
using UnityEngine;
using Zenject;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace VALROVIA.Dice
{
    public class DiceController : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// 1 &lt;&lt; 2 is the bit for layer 2; Start inverts it so the raycast hits every layer
        /// except layer 2.
        /// </summary>
        private int raycastLayerMask = 1 << 2;
        
        [Inject]
        private DiceMain main;

        [SerializeField]
        private DiceUI diceUI;

        private RaycastHit hit;
        private Ray ray;
        #endregion

        #region Unity Methods
        private void Start()
        {
            // Start runs before the first Update, so no cast ever uses the uninverted mask, which
            // would select only layer 2.
            raycastLayerMask = ~raycastLayerMask; //Layer Mask를 반대로
        }

        private void Update()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    TouchController();
                    break;

                default:
                    MouseController();
                    break;
            }
        }
        
        private void MouseController()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (IsPointerOverUIObject(Input.mousePosition)) //Ray가 닿은건 UI이면
                    return;

                ray = Camera.main.ScreenPointToRay(Input.mousePosition); //마우스 포인트 위치로 Ray 생성
                TouchCollider();
            }
        }

        private void TouchController()
        {
            if (Input.touchCount < 1)
                return;

            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // Only the first frame of a touch counts, so a held finger does not repeat the
                // command; several fingers landing in the same frame each send their own command.
                if (touch.phase != TouchPhase.Began)
                    continue;

                if (IsPointerOverUIObject(touch.position)) //Ray가 닿은건 UI이면
                    continue;

                // The ray field is overwritten for each touch just before TouchCollider reads it.
                ray = Camera.main.ScreenPointToRay(touch.position); //터치 위치로 Ray 생성
                TouchCollider();
            }
        }

        /// <summary>
        /// Ray를 트리거함
        /// 레이에 닿은 게 Dice면 그 Dice, 아니면 전체를 Roll
        /// </summary>
        private void TouchCollider()
        {
            // Any press that reaches the scene closes the add-dice menu first, even if the ray
            // then hits nothing.
            diceUI.ShowHideMenu(false);
            Collider col = null;

            //레이에 닿은 경우
            if (Physics.Raycast(ray, out hit, 100f, raycastLayerMask) && hit.collider != null)
            {
                col = hit.collider;
            }

            // Nothing within 100 units on the masked layers means no command at all.
            if (col == null)
                return;

            //다이스 컴포넌트가 존재하면
            if (col.GetComponentInParent<Dice>() != null)
            {
                main.TouchDice(col.GetComponentInParent<Dice>());
            }

            //닿은 게 다이스가 아니면
            else
            {
                main.RollDices();
            }
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Returns true when the current EventSystem's raycasters report any UI result at the
        /// screen position.
        /// </summary>
        private bool IsPointerOverUIObject(Vector2 inputPos)
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = inputPos;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }
        #endregion
    }
}
