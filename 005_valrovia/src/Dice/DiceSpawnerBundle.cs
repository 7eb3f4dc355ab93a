/*
 * Asset holding the name, icon and prefab that one DiceSpawner shows and spawns.
 */
using UnityEngine;

namespace VALROVIA.Dice
{
    [CreateAssetMenu(fileName = "Dice-", menuName = "VALROVIA/DiceSpawnerBundle", order = 1)]
    public class DiceSpawnerBundle : ScriptableObject
    {
        public string diceName;
        public Sprite diceImage;
        public Dice dicePrefab;
    }
}
