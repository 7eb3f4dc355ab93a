// Stand-in for TextMeshPro (TMPro): text components that keep their text and colour and draw nothing; a blank font asset.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_FontAsset : UnityEngine.Object { }
}
