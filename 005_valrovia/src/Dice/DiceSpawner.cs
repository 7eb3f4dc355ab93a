/*
 * A button in the add-dice menu that spawns one kind of die. Init copies the label, icon and
 * prefab from a bundle, and each click asks DiceMain to add that prefab. A click before Init
 * passes a null prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.Dice
{
    [RequireComponent(typeof(Button))]
    public class DiceSpawner : MonoBehaviour
    {
        #region Variables
        [Inject]
        private DiceMain main;

        [SerializeField]
        private Text nameText;

        [SerializeField]
        private Image diceImage;

        private Button button;
        private Dice dicePrefab;
        #endregion

        #region Unity Methods
        private void Start()
        {
            button = GetComponent<Button>();
            // The click listener is attached in Start, so the Button must be on the same object,
            // as RequireComponent ensures.
            button.onClick.AddListener(AddNewDice);
        }
        #endregion

        #region Custom Methods
        public void Init(DiceSpawnerBundle bundle)
        {
            nameText.text = bundle.diceName;
            diceImage.sprite = bundle.diceImage;
            dicePrefab = bundle.dicePrefab;
        }

        private void AddNewDice()
        {
            main.AddDice(dicePrefab);
        }
        #endregion
    }
}
