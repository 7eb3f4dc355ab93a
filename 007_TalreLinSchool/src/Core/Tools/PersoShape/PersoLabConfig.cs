namespace TalreLin.School.Core.Tools.PersoShape {
  /// <summary>
  /// Which features of a shape character the lab lets the learner edit.
  /// </summary>
  public class PersoLabConfig {
    public bool Shape { get; set; }
    public bool Face { get; set; }
    public bool Color { get; set; }
    public bool Bras { get; set; }
    public bool Jambe { get; set; }
    public bool Ruban { get; set; }

    public PersoLabConfig(bool _shape, bool _face, bool _color, bool _bras, bool _jambe, bool _ruban) {
      Shape = _shape;
      Face = _face;
      Color = _color;
      Bras = _bras;
      Jambe = _jambe;
      Ruban = _ruban;
    }
  }
}
