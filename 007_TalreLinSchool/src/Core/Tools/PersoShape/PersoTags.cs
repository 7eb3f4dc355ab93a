/*
 * Turns a character's current config into text tags for TaggeableBase, each kind switchable by its
 * own flag. It binds to the PersoShapeBase on the same object at Awake, or through AttachToPerso.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PersoShape {
  public class PersoTags : TaggeableBase {

    public bool m_TagBras = true;
    public bool m_TagShape = true;
    public bool m_TagColor = true;
    public bool m_TagFace = true;
    public bool m_TagJambe = true;
    public bool m_TagRuban = true;

    [SerializeField]
    PersoShapeBase m_Perso;

    void Awake() {
      var _obj = gameObject.GetComponent<PersoShapeBase>();
      if (_obj != null) {
        AttachToPerso(_obj);
      }
    }

    public override List<string> GetLTags() {
      return ComputeTags();
    }

    /// <summary>
    /// Tags come out in a fixed order: shape name, nearest colour name, then Bras, Jambe, Ruban and
    /// sourire. The list is empty while no character is attached.
    /// </summary>
    List<string> ComputeTags() {
      var _ret = new List<string>();
      if (m_Perso != null) {
        var _conf = m_Perso.GetConfig() as PersoShapeConfig;
        if (m_TagShape) {
          _ret.Add(_conf.Name);
        }
        if (m_TagColor) {
          _ret.Add(ColorUtils.GetClosestColName(_conf.Col, ColorUtils.closestHSBColor));
        }
        if (m_TagBras && _conf.Bras) {
          _ret.Add("Bras");
        }
        // Jambe is tied to the haut mode rather than to a part flag.
        if (m_TagJambe && _conf.Mode == "haut") {
          _ret.Add("Jambe");
        }
        if (m_TagRuban && _conf.Ruban) {
          _ret.Add("Ruban");
        }
        if (m_TagFace && _conf.Face) {
          _ret.Add("sourire");
        }
      }

      return _ret;
    }

    public void AttachToPerso(PersoShapeBase _perso) { m_Perso = _perso; }
  }
}
