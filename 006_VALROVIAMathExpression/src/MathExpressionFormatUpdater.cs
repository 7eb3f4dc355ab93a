/*
 * Rewrites the text of an attached TextMeshPro, TextMesh or UI Text component every LateUpdate.
 * While isMathExpression is set, it swaps plain operators for the current UI culture's symbols
 * through MathExpressionFormatter.Format. Once the flag is cleared, it maps them back with
 * Unformat. It remembers the last text it wrote, so it reformats only when something else has
 * replaced the text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace VALROVIA.MathExpression
{
    public class MathExpressionFormatUpdater : MonoBehaviour
    {
        [SerializeField]
        private bool isMathExpression;

        private TextMesh textMesh;
        private Text text;
        private TextMeshPro textMeshPro;

        /// <summary>
        /// Text as read just before the last formatting; a non-null value marks that formatting is
        /// in effect and may need undoing.
        /// </summary>
        private string originalText;
        private string modifiedText;

        /// <summary>
        /// the text component used, in the priority order of TextMeshPro -> TextMesh -> Text
        /// if none of the components are present, return null
        /// </summary>
        private string DisplayedText
        {
            get
            {
                if (!textMeshPro)
                {
                    if (!textMesh)
                    {
                        if (!text)
                        {
                            return null;
                        }
                        return text.text;
                    }
                    return textMesh.text;
                }
                return textMeshPro.text;
            }
            set
            {
                if (textMeshPro)
                {
                    textMeshPro.text = value;
                }
                else if (textMesh)
                {
                    textMesh.text = value;
                }
                else if (text)
                {
                    text.text = value;
                }
            }
        }

        private void Start()
        {
            // Only the first component found is stored, so the DisplayedText getter and setter act
            // on that same one.
            textMeshPro = GetComponent<TextMeshPro>();
            if (textMeshPro) return;
            textMesh = GetComponent<TextMesh>();
            if (textMesh) return;
            text = GetComponent<Text>();
        }

        private void LateUpdate()
        {
            if (isMathExpression)
            {
                RefreshMathFormatting();
            }
            else
            {
                ResetMathFormatting();
            }
        }

        private void RefreshMathFormatting()
        {
            string currentText = DisplayedText;
            // With English, the text "2/3" differs from modifiedText (null at first), so "2÷3" is
            // written; the next frame the text equals modifiedText and nothing runs. With no text
            // component, both values are null and nothing happens.
            if (currentText != modifiedText)
            {
                originalText = currentText;
                modifiedText = MathExpressionFormatter.Format(currentText);
                DisplayedText = modifiedText;
            }
        }

        private void ResetMathFormatting()
        {
            string currentText = DisplayedText;
            if (originalText != null && currentText != originalText)
            {
                // Unformats the current text rather than restoring originalText, so edits made
                // while it was formatted are kept.
                DisplayedText = MathExpressionFormatter.Unformat(currentText);
                originalText = null;
                modifiedText = null;
            }
        }
    }

}
