/*
 * Builds a character from a config. It picks the prefab whose name equals the config's Name and
 * instantiates it through Zenject. It then applies the config and, if asked, adds a PersoTags
 * component bound to it.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.PersoShape {
  public class PersoShapeCreator : MonoBehaviour {

    [Inject]
    IInstantiator instantiator;

    public List<GameObject> m_LPerso = new List<GameObject>();

    public PersoShapeBase Create(PersoShapeConfig _config, bool _addTags = false) {
      GameObject _prefab = null;
      // With duplicate names the last match wins; with no match _prefab stays null.
      for (int _i = 0; _i < m_LPerso.Count; _i++) {
        if (m_LPerso[_i].name == _config.Name) {
          _prefab = m_LPerso[_i];
        }
      }

      GameObject _obj = instantiator.InstantiatePrefab(_prefab);

      PersoShapeBase _ret = _obj.GetComponent<PersoShapeBase>();
      _ret.Configure(_config);

      if (_addTags) {
        instantiator.InstantiateComponent<PersoTags>(_obj).AttachToPerso(_ret);
      }

      return _ret;
    }
  }
}
