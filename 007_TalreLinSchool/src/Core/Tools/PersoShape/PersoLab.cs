using UnityEngine;

namespace TalreLin.School.Core.Tools.PersoShape {
  /// <summary>
  /// The lab where the learner edits shape characters: one editor per feature (shape, face,
  /// colour, arms, legs, ribbon), each shown only when the config allows that feature.
  /// </summary>
  public class PersoLab : MonoBehaviour {

    public GameObject m_ShapeEditor;
    public GameObject m_FaceEditor;
    public GameObject m_ColorEditor;
    public GameObject m_BrasEditor;
    public GameObject m_JambeEditor;
    public GameObject m_RubanEditor;

    public void Configure(PersoLabConfig _config) {
      m_ShapeEditor.SetActive(_config.Shape);
      m_FaceEditor.SetActive(_config.Face);
      m_ColorEditor.SetActive(_config.Color);
      m_BrasEditor.SetActive(_config.Bras);
      m_JambeEditor.SetActive(_config.Jambe);
      m_RubanEditor.SetActive(_config.Ruban);
    }
  }
}
