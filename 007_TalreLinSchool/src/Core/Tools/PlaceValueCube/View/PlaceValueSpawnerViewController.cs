/*
 * Once, at Start, sets each configured spawner image to the icon that the cube settings hold for
 * its place.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Input;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueSpawnerViewController : MonoBehaviour
    {
        [Inject] 
        private PlaceValueEntityManager.Settings settings;
        [SerializeField]
        private List<SpawnerView> spawnerViews;
        
        private void Start()
        {
            SetIcons();
        }

        private void SetIcons()
        {
            foreach (var spawnerView in spawnerViews)
            {
                spawnerView.image.sprite = settings.GetSetting(spawnerView.place).icon;
            }
        }

        /// <summary>
        /// Serializable so the image-and-place pairs can be set up in the Unity Inspector.
        /// </summary>
        [System.Serializable]
        private class SpawnerView
        {
            public Image image;
            public int place;
        }
    }
}
