using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.Poubelle
{
    /// <summary>
    /// The activity's bin: the objects registered with it are what a tap on it clears away.
    /// </summary>
    public class Trash : MonoBehaviour, IPointerClickHandler
    {
        private readonly List<GameObject> registered = new List<GameObject>();

        public void RegisterGO(GameObject _go)
        {
            if (!registered.Contains(_go))
            {
                registered.Add(_go);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Objects already destroyed (trashed one by one, cut or merged) compare equal to null.
            registered.ForEach(go => { if (go != null) Destroy(go); });
            registered.Clear();
        }
    }
}
