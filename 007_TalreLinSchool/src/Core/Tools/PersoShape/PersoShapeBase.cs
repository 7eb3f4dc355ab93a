/*
 * Drives a configurable character sprite with three modes (normal, haut, 3D). Each mode swaps the
 * sprite and moves the arm, face and ribbon roots to match that mode's skeleton. It then refits
 * the box collider to the rendered bounds of m_Fond. Configure applies a PersoShapeConfig, and
 * GetConfig builds one back from the current state.
 */
using Zenject;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PersoShape {
  public class PersoShapeBase : MonoBehaviour, IConfigurable {

    public Sprite m_SpriteNormal;
    public Sprite m_SpriteHaut;
    public Sprite m_Sprite3D;
    public SpriteRenderer m_Spr;
    public GameObject m_RootBrasL;
    public GameObject m_RootBrasR;
    public GameObject m_RootFace;
    public GameObject m_RootRuban;
    public GameObject m_SkelNormal;
    public GameObject m_SkelHaut;
    public GameObject m_Skel3D;
    public Animator m_Anim;
    public BoxCollider m_BoxCollider;
    public GameObject m_Bras;
    public GameObject m_Face;
    public GameObject m_Ruban;
    public GameObject m_Fond;

    public string m_ShapeName = "";
    private string m_CurrentMode = "normal";

    public Color m_Col = Color.white;

    /// <summary>
    /// Despite the parameter names, copies the local transform of _to onto _From; the first
    /// argument is the target.
    /// </summary>
    void CopyTransform(GameObject _From, GameObject _to) {
      _From.transform.localPosition = _to.transform.localPosition;
      _From.transform.localRotation = _to.transform.localRotation;
      _From.transform.localScale = _to.transform.localScale;
    }

    /// <summary>
    /// Moves the part roots onto the skeleton's children named BrasGauche, BrasDroit, Face and
    /// Ruban. A missing child makes Find return null and the call throws. CopyToSkel runs the same
    /// copy the other way.
    /// </summary>
    public void ComputeSkel(GameObject _skel) {
      CopyTransform(m_RootBrasL, _skel.transform.Find("BrasGauche").gameObject);
      CopyTransform(m_RootBrasR, _skel.transform.Find("BrasDroit").gameObject);
      CopyTransform(m_RootFace, _skel.transform.Find("Face").gameObject);
      CopyTransform(m_RootRuban, _skel.transform.Find("Ruban").gameObject);
    }

    public void CopyToSkel(GameObject _skel) {
      CopyTransform(_skel.transform.Find("BrasGauche").gameObject, m_RootBrasL);
      CopyTransform(_skel.transform.Find("BrasDroit").gameObject, m_RootBrasR);
      CopyTransform(_skel.transform.Find("Face").gameObject, m_RootFace);
      CopyTransform(_skel.transform.Find("Ruban").gameObject, m_RootRuban);
    }

    /// <summary>
    /// The sprite and parts are set before ComputeCollider because it measures m_Fond's rendered
    /// bounds.
    /// </summary>
    private void SetMode(GameObject _skel, Sprite _sprite) {
      m_Spr.sprite = _sprite;
      ComputeSkel(_skel);
      ComputeCollider();
    }

    /// <summary>
    /// Any unknown mode falls back to normal.
    /// </summary>
    public void SetMode(string _mode) {
      switch (_mode) {
        case "normal":
        SetModeNormal();
        break;
        case "haut":
        SetModeHaut();
        break;
        case "3D":
        SetMode3D();
        break;
        default:
        SetModeNormal();
        break;
      }
    }

    public void SetModeNormal() {
      SetMode(m_SkelNormal, m_SpriteNormal);
      m_CurrentMode = "normal";
    }

    public void SetModeHaut() {
      SetMode(m_SkelHaut, m_SpriteHaut);
      m_CurrentMode = "haut";
    }

    public void SetMode3D() {
      SetMode(m_Skel3D, m_Sprite3D);
      m_CurrentMode = "3D";
    }

    public void SetColor(Color _col) {
      m_Col = _col;
      m_Spr.color = _col;
    }

    /// <summary>
    /// Turns the world-size bounds into local collider units, e.g. a bound 4 wide under a lossy
    /// scale of 2 gives a size of 2. The center is also converted into local space.
    /// </summary>
    void ComputeCollider() {
      Bounds boundFond = m_Fond.BoundsRender();
      Vector3 _sizeCollider = boundFond.size;
      _sizeCollider.x /= transform.lossyScale.x;
      _sizeCollider.y /= transform.lossyScale.y;
      _sizeCollider.z /= transform.lossyScale.z;
      m_BoxCollider.size = _sizeCollider;
      Vector3 _pos = transform.InverseTransformPoint(boundFond.center);
      m_BoxCollider.center = _pos;
    }

    public bool CanConfig(IConfig _conf) {
      return _conf as PersoShapeConfig != null;
    }

    /// <summary>
    /// Casts without checking; a config that is not a PersoShapeConfig throws here, which CanConfig
    /// guards against.
    /// </summary>
    public void Configure(IConfig _config) {
      PersoShapeConfig _conf = _config as PersoShapeConfig;
      m_Bras.SetActive(_conf.Bras);
      m_Face.SetActive(_conf.Face);
      m_Ruban.SetActive(_conf.Ruban);
      SetMode(_conf.Mode);
      SetColor(_conf.Col);
      name = _conf.Name;
    }

    /// <summary>
    /// Name comes from the normal sprite's name, not the object's. The part flags use
    /// activeInHierarchy, so they read false while a parent is inactive.
    /// </summary>
    public IConfig GetConfig() {
      return new PersoShapeConfig() {
        Name = m_SpriteNormal.name,
        Bras = m_Bras.activeInHierarchy,
        Face = m_Face.activeInHierarchy,
        Ruban = m_Ruban.activeInHierarchy,
        Mode = m_CurrentMode,
        Col = m_Col
      };
    }
  }
}
