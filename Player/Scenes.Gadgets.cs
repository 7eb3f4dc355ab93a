using System.Collections.Generic;
using TalreLin.School.Core.Tools.Bumper;
using TalreLin.School.Core.Tools.Hand;
using TalreLin.School.Core.Tools.Levier;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterGadgets()
        {
            SceneTable.Register("ScToolGadgets", ToolGadgets);
        }

        /// <summary>The hand, the bumper and the lever as an activity places them: a hand of five fingers (Hand, each
        /// finger's raised and folded sprites Hand/On0..4 and Off0..4, folded at first) whose value the scene's buttons set
        /// (Canvas/HandThree: three fingers raised, Canvas/HandClose: closed); a toggle bumper at -5,0 (Bumper, tapped through
        /// its collider, its sprite Bumper/Sprite moves down to x -1 and stays until the next tap; its switch event shows Bumper/Up
        /// while up); a lever at 5,0 (Levier, touched through Levier/Touch, it swings on in green, off in red; its switch
        /// event shows Levier/On while on).</summary>
        private static void ToolGadgets(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var hand = new GameObject("Hand").AddComponent<Hand2>();
            var on = new List<GameObject>();
            var off = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                on.Add(Sprite("On" + i, hand.transform));
                on[i].SetActive(false);
                off.Add(Sprite("Off" + i, hand.transform));
            }
            Set(Set(hand, "m_LDgtOn", on), "m_LDgtOff", off);
            hand.transform.position = new Vector3(0, 2, 0);
            Button three = Button("HandThree", canvas);
            ((RectTransform)three.transform).anchoredPosition = new Vector2(-100, -450);
            three.onClick.AddListener(() => hand.SetValue(3));
            Button close = Button("HandClose", canvas);
            ((RectTransform)close.transform).anchoredPosition = new Vector2(100, -450);
            close.onClick.AddListener(() => hand.SetValue(0));

            var bumper = new GameObject("Bumper").AddComponent<BoxCollider>().gameObject.AddComponent<Bumper>();
            bumper.m_SpriteBumper = Sprite("Sprite", bumper.transform).GetComponent<SpriteRenderer>();
            Set(Set(bumper, "m_IsToggleBumper", true), "m_IsUp", true);
            bumper.m_XUp = 0;
            bumper.m_XDown = -1;
            bumper.m_EvtOnSwitchInvt = new Eventbool();
            bumper.m_EvtOnSwitchInvt.AddListener(Child("Up", bumper.transform).SetActive);
            bumper.transform.position = new Vector3(-5, 0, 0);

            var lever = new GameObject("Levier").AddComponent<Levier>();
            var touch = Child("Touch", lever.transform).AddComponent<BoxCollider>().gameObject.AddComponent<Touchable>();
            Set(Set(lever, "m_Tch", touch), "m_RootLevier", Child("RootLevier", lever.transform));
            Set(Set(lever, "m_Levier", Sprite("Stick", lever.transform).GetComponent<SpriteRenderer>()), "m_Boule", Sprite("Ball", lever.transform).GetComponent<SpriteRenderer>());
            var light = Child("On", lever.transform);
            light.SetActive(false);
            lever.m_EvtOnSwitch = new Eventbool();
            lever.m_EvtOnSwitch.AddListener(light.SetActive);
            lever.transform.position = new Vector3(5, 0, 0);
        }
    }
}
