/*
 * Spawns cube prefabs under rootSpawn, keeps them in a list, and shows the list's size in a Text
 * label. Add parents each new cube at zero local position and unit scale. Remove destroys the
 * first listed cube. PauseCube sets the kinematic flag on every cube's Rigidbody, and ShowUI
 * toggles the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.PlaceValue
{
    public class Box : MonoBehaviour
    {
        [SerializeField]
        GameObject rootSpawn;
        [SerializeField]
        GameObject cubePrefab;
        [SerializeField]
        List<GameObject> cubes;
        [SerializeField]
        Text countObject;
        [SerializeField]
        GameObject canvas;
        [SerializeField]
        GameObject wallLeft, wallRight, wallBack;

        public void Add()
        {
            GameObject t_cube = Instantiate(cubePrefab);
            t_cube.transform.SetParent(rootSpawn.transform);
            t_cube.transform.localPosition = Vector3.zero;
            t_cube.transform.localScale = Vector3.one;

            cubes.Add(t_cube);

            countObject.text = cubes.Count.ToString();
        }

        public void Remove()
        {
            if (cubes.Count > 0)
            {
                // Index 0 is taken first, so cubes leave in the order they were listed, and the
                // label drops by one each call.
                Destroy(cubes[0]);
                cubes.RemoveAt(0);
                countObject.text = cubes.Count.ToString();
            }
        }

        public void PauseCube(bool _value)
        {
            foreach(GameObject t_object in cubes)
            {
                // Each listed cube must carry a Rigidbody; true freezes its physics and false
                // hands it back to the simulation.
                t_object.GetComponent<Rigidbody>().isKinematic = _value;
            }
        }

        public void ShowUI(bool _show)
        {
            canvas.SetActive(_show);
        }
    }
}
