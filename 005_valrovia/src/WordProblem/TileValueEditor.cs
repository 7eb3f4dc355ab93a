using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// The panel that edits a clicked tile: its value (empty for unknown), its name and the number of equal parts it is cut
    /// into, applied by the OK button.
    /// </summary>
    public class TileValueEditor : MonoBehaviour
    {
        [SerializeField] InputField valueField;
        [SerializeField] InputField nameField;
        [SerializeField] InputField partsField;
        [SerializeField] Button okButton;

        ValueTileBase tile;

        void Awake()
        {
            okButton.onClick.AddListener(Apply);
            gameObject.SetActive(false);
        }

        public void Show(ValueTileBase target)
        {
            tile = target;
            valueField.text = tile.ModelVar.Value == null ? "" : tile.ModelVar.Value.Value.ToString(CultureInfo.InvariantCulture);
            nameField.text = tile.ModelVar.Name;
            partsField.text = tile.ModelVar.Multiplicator.ToString(CultureInfo.InvariantCulture);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the panel; the tile argument is not used.
        /// </summary>
        public void Hide(ValueTileBase target)
        {
            tile = null;
            gameObject.SetActive(false);
        }

        void Apply()
        {
            if (tile == null) return;

            if (nameField.text != tile.ModelVar.Name)
                tile.SetName(nameField.text);

            float? value = float.TryParse(valueField.text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : null;
            if (value != tile.ModelVar.Value)
                tile.SetValue(value);

            if (tile is ValueTile valueTile && int.TryParse(partsField.text, out int parts) && parts != tile.ModelVar.Multiplicator)
                valueTile.SetMultiplicator(parts);

            Hide(null);
        }
    }
}
