/*
 * UI text that shakes when its content changes. SetText ignores text that hasn't changed;
 * otherwise it sets it and, if shake is on and the text is non-empty, fires the "shake" trigger. A
 * child particle system, if present, also plays, and SetColor tints it to match the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.WordProblem
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Text))]
    public class ShakeText : MonoBehaviour
    {
        Animator animator;
        Text text;
        ParticleSystem shakeFx;
        TextGenerator textGen;

        void Awake()
        {
            textGen = new TextGenerator();
            shakeFx = GetComponentInChildren<ParticleSystem>();
        }

        public void SetText(string txt, bool shake = true)
        {
            // Text is fetched on first use rather than in Awake.
            if (text == null)
                text = GetComponent<Text>();
            // Setting the same string again returns early, so equal values never retrigger the
            // shake.
            if (text.text == txt)
                return;

            text.text = txt;

            if (shake && !string.IsNullOrEmpty(text.text))
                Shake();
        }

        public void SetColor(Color color)
        {
            if (text == null)
                text = GetComponent<Text>();
            text.color = color;
            if (shakeFx != null)
            {
                // main is a module view; setting startColor on this copy still updates the
                // particle system.
                var mainPart = shakeFx.main;
                mainPart.startColor = color;
            }
        }

        void Shake()
        {
            if (animator == null)
                animator = GetComponent<Animator>();
            animator.SetTrigger("shake");

            if (shakeFx != null)
            {
                var genSettings = text.GetGenerationSettings(text.rectTransform.rect.size);
                var width = textGen.GetPreferredWidth(text.text, genSettings);
                // Sets the rect width to half the text's preferred width, e.g. 200 gives 100, and
                // keeps the height.
                text.rectTransform.sizeDelta = new Vector2(width / 2, text.rectTransform.sizeDelta.y);
                shakeFx.Play();
            }
        }
    }
}
