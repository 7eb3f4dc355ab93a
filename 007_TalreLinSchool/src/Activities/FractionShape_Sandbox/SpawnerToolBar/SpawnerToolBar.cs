/*
 * MonoBehaviour whose Start and Update contain no statements, so it adds no behaviour of its own.
 */
using UnityEngine;

namespace TalreLin.School.Activities.FractionShape_Sandbox.SpawnerToolBar
{
    public class SpawnerToolBar: MonoBehaviour
    {
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
