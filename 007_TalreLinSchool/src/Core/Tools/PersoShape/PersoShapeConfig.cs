/*
 * Plain settings bag for a character shape, filled by PersoShapeBase.GetConfig and applied by
 * Configure.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.PersoShape {
  public class PersoShapeConfig : IConfig {
    public string Name { get; set; }
    public bool Bras { get; set; }
    public bool Face { get; set; }
    public bool Ruban { get; set; }
    public string Mode { get; set; }
    public Color Col { get; set; }
  }
}
