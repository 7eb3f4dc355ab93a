/*
 * A MonoBehaviour whose Start and Update methods are empty, so it adds no behaviour.
 */
using UnityEngine;
namespace TalreLin.School.Core.Tools.ArdoiseTl
{
    public class ArdoiseTl : MonoBehaviour
    {
        void Start()
        {
            
        }

        void Update()
        {
            
        }
    }
}
