using System.Collections.Generic;
using System.Globalization;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using VALROVIA.Basket;
using Zenject;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterBasket()
        {
            SceneTable.Register("ScBasket", Basket);
        }

        /// <summary>The basket (no scene name in the code loads it): the place-value item templates it copies
        /// (BasketTypeModel/PlaceValue), the controller (Basket) with the exercise, its OK and not-OK signs, its lid
        /// (Basket/Lid: a tap hands the answer in), counter, minus sign and bubble, the card maker, and the tutorial hand
        /// (Tuto/Hand) with its tutorials. The controller lays the columns out under Basket/Created/Level: ColN/Top,
        /// ColN/Bottom and ColN/Chest (N = 0 for the ones), items named by column (U1.., T1.., H1..), and the exchange
        /// circles TransfoN between columns N and N+1.</summary>
        private static void Basket(Scene scene)
        {
            // The digit cards are drawn for the culture the sign-in's locale sets; a scene played alone gets English.
            if (!NumberTextureUtility.DictionaryUsed.ContainsKey(CultureInfo.CurrentUICulture.Name))
            {
                CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            }
            SceneContext();
            Camera();

            var models = new GameObject("BasketTypeModel");
            var placeValue = Child("PlaceValue", models.transform);
            var icon = Child("Icon", placeValue.transform);
            foreach (string name in new[] { "Icon1", "Icon10", "Icon100", "Plus" })
            {
                Sprite(name, icon.transform);
            }
            var items = Child("Items", placeValue.transform);
            foreach (int value in new[] { 1, 10, 100 })
            {
                var column = Child("Item" + value, items.transform);
                foreach (string name in new[] { "Item" + value, "ItemNeg" + value, "ItemZero" + value, "Trace" })
                {
                    var template = Sprite(name, column.transform);
                    var collider = template.AddComponent<BoxCollider>();
                    collider.size = new Vector3(0.4f, 0.4f, 0.2f);
                    collider.isTrigger = true;
                    template.AddComponent<PlaceValueItem>().m_GO = template;
                }
            }

            var basket = new GameObject("Basket");
            basket.SetActive(false);
            var controller = basket.AddComponent<BkBasket2>();
            // The exercise, as the level asset holds it: "47+35" or "52-17" (the two operands and the operation).
            string exercise = Resources.Load<TextAsset>("Basket/Exercise").text.Trim();
            string[] operands = exercise.Split('+', '-');
            controller.m_Operand1 = int.Parse(operands[0]);
            controller.m_Operand2 = int.Parse(operands[1]);
            controller.m_IsAddition = exercise.Contains("+");
            controller.m_ModelName = "PlaceValue";
            controller.m_Guided = false;
            controller.m_ErrorPossible = true;
            var created = Child("Created", basket.transform);
            Child("Level", created.transform);
            Child("Item", created.transform);
            controller.m_SpriteOK = Sprite("OK", basket.transform);
            controller.m_SpriteNotOK = Sprite("NotOK", basket.transform);
            controller.m_SpriteOK.AddComponent<BkAutoBounce>();
            controller.m_SpriteNotOK.AddComponent<BkAutoBounce>();
            controller.m_SpriteOK.SetActive(false);
            controller.m_SpriteNotOK.SetActive(false);
            var lid = Sprite("Lid", basket.transform);
            lid.transform.position = new Vector3(7f, -3.5f, 0f);
            lid.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1f, 0.2f);
            lid.AddComponent<BkButtonClose>();
            controller.m_Counter = Child("Counter", basket.transform).AddComponent<BkCounter>();
            controller.m_SignNegSubstract = Child("SignNeg", basket.transform);
            controller.m_SignNegSubstract.transform.position = new Vector3(7f, 0.6f, 0f);
            Sprite("Minus", controller.m_SignNegSubstract.transform);
            controller.m_SubstractionBullStartingPos = new Vector3(7f, 0.6f, 0f);
            controller.m_FinalCardDisparition = new Vector3(7f, -3.5f, 0f);
            var bubble = Child("Bubble", basket.transform);
            Child("Text", bubble.transform).AddComponent<TextMesh>();
            bubble.SetActive(false);

            var prefabs = Prefabs();
            var cards = new GameObject("CardMgr").AddComponent<BkCardMgr>();
            cards.m_GOCardWhite = Sprite("CardWhite", prefabs.transform);
            cards.m_GOCardWhite.AddComponent<BkCard>();
            cards.m_GOCardBlack = Sprite("CardBlack", prefabs.transform);
            cards.m_GOCardBlack.AddComponent<BkCard>();
            cards.m_InstanceDir = Child("Cards", cards.transform);
            cards.m_InstanceBasketDir = Child("BasketCards", cards.transform);

            var tuto = new GameObject("Tuto");
            tuto.SetActive(false);
            var tutoMgr = tuto.AddComponent<BkTutoMgr>();
            tutoMgr.m_Hand = Sprite("Hand", tuto.transform);
            tutoMgr.m_Hand.AddComponent<GUIAnchor>();
            tutoMgr.m_Hand.SetActive(false);
            Child("ClicPosition", tuto.transform).AddComponent<BkTutoClicPosition>().m_Hand = tutoMgr.m_Hand;
            tutoMgr.m_TutoClicListPosition_Counting = Child("ClicListCounting", tuto.transform).AddComponent<BkTutoClicListPosition_Counting>();
            tutoMgr.m_TutoClicListPosition_Counting.m_Hand = tutoMgr.m_Hand;

            tuto.SetActive(true);
            basket.SetActive(true);
        }
    }
}
