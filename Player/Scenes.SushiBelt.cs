using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Interactors;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression;
using TMPro;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The sushi tool's belt multiplier, as an activity places it: a 3 x 1 sushi (BeltSushi, at 3,-2; its
        /// expression on the board after the first sushi's) with its mergeable side and its cover sized to the array
        /// (BeltSushi/Cover: sprite, colliders and label rect, zero while a side is 1; BeltSushi/Cover/Label scaled by the
        /// smaller side), and a belt carrying 4 (Belt, at 6,3, dragged by its collider). Let go over a sushi whose
        /// multiplicand is 1, the belt snaps on its spot and merges: the sushi becomes 3 x 4 and the belt is gone (the
        /// merger that does this in the game is not in the repo: the belt's drop does it here).</summary>
        private static void SushiBelt()
        {
            var sushi = new GameObject("BeltSushi").AddComponent<Sushi>();
            sushi.transform.position = new Vector3(3, -2, 0);
            Set(Set(Set(sushi, "multiplier", 3), "multiplicand", 1), "box", sushi.gameObject.AddComponent<BoxCollider>());
            var expressionable = sushi.gameObject.AddComponent<SushiArrayExpressionable>();
            Set(Set(expressionable, "sushi", sushi), "dragable", sushi.gameObject.AddComponent<DraggableSushi>());
            foreach (string hider in new[] { "multiplicationHiderView", "divisionHiderView" })
            {
                var view = new GameObject(hider).AddComponent<valrovia.ViewSystem.View>();
                view.transform.SetParent(sushi.transform);
                Set(expressionable, hider, Set(view, "visible", false));
            }
            var mergeable = Set(sushi.gameObject.AddComponent<SushiMergeable>(), "sushi", sushi);

            var cover = new GameObject("Cover");
            cover.transform.SetParent(sushi.transform, false);
            var label = new GameObject("Label").AddComponent<TextMeshPro>();
            label.transform.SetParent(cover.transform, false);
            Set(Set(cover.AddComponent<ArrayDimensionInfo>(), "sushi", sushi), "text", label);
            Set(Set(cover.AddComponent<SushiDimensionSpriteSizeAdapter>(), "spriteRenderer", cover.AddComponent<SpriteRenderer>()), "border", new Vector2(0.2f, 0.2f));
            Set(cover.AddComponent<SushiDimensionBox2DSizeAdapter>(), "boxCollider", cover.AddComponent<BoxCollider2D>());
            Set(cover.AddComponent<SushiDimensionBoxSizeAdapter>(), "boxCollider", cover.AddComponent<BoxCollider>());
            Set(cover.AddComponent<SushiDimensionTextMeshProSizeAdapter>(), "text", label);
            Set(label.gameObject.AddComponent<SushiDimensionScaleSizeAdapter>(), "sushi", sushi);

            var belt = new GameObject("Belt").AddComponent<SushiBeltMultiplicator>();
            belt.transform.position = new Vector3(6, 3, -1);
            Set(belt, "value", 4);
            var value = new GameObject("Value").AddComponent<TextMesh>();
            value.transform.SetParent(belt.transform, false);
            var beltMergeable = Set(Set(belt.gameObject.AddComponent<SushiBeltMergeable>(), "belt", belt), "valueDisplayer", value);
            var handle = belt.gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<Dragable>();
            handle.m_DraggedEnd += () =>
            {
                foreach (var hit in Physics.RaycastAll(UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition)))
                {
                    var target = hit.collider.GetComponentInParent<SushiMergeable>();
                    if (target != null)
                    {
                        beltMergeable.SetCurrentSpot(target.gameObject);
                        target.StartCoroutine(target.Merge(beltMergeable, MergerOrientation.VERTICAL));
                        return;
                    }
                }
            };
        }
    }
}
