/*
 * Shows a resizable on-screen window rendered by a second camera into a screen-sized
 * RenderTexture, which lets chosen layers such as XRay show through. A drag handle (m_Tch) sets
 * the window size. RefreshSize then places the corners, borders, lever and clear button around it
 * and refits the BoxFit colliders. Each LateUpdate copies the main camera's position and size onto
 * the scanner camera. Compute then crops the texture so that only the part under the window
 * appears. When drawing is on (SetArdoise), drags on the screen touchable build LineRenderer
 * strokes from the touch positions.
 */
using System;
using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.OldScanner {
  [Obsolete("Scanner is deprecated, please use ResizableBox composed with XRayableArea instead.")]
  public class Scanner : MonoBehaviour {

    [Inject]
    IInstantiator instantiator;
    [Inject]
    MultiTouchMgr m_TchMgr;

    [SerializeField]
    Camera m_Cam;

    [SerializeField]
    Renderer m_Screen;

    [SerializeField]
    RendererAnchor m_AnchorScreen;

    [SerializeField]
    GameObject m_RootScreen;

    [SerializeField]
    Touchable m_Tch;

    [SerializeField]
    GameObject m_CornerUL;

    [SerializeField]
    GameObject m_CornerUR;
    [SerializeField]
    GameObject m_CornerDR;

    [SerializeField]
    Renderer m_BorderL;
    [SerializeField]
    Renderer m_BorderR;
    [SerializeField]
    Renderer m_BorderU;
    [SerializeField]
    Renderer m_BorderD;

    [SerializeField]
    GameObject m_LevierXray2;

    [SerializeField]
    List<BoxFit> m_LBxFit;

    RenderTexture m_RndTex;

    [SerializeField]
    BoxCollider m_ScreenCollider;

    /// <summary>
    /// Layers the camera should cull by. It only reaches m_Cam.cullingMask once ToggleLayer or
    /// SetLayers runs; until then the camera keeps its serialized mask.
    /// </summary>
    List<string> m_LMaskLayers = new List<string>() { "XRay", "FullRay" };


    public bool m_WriteEnabled = false;

    [SerializeField]
    GameObject m_RootWrite;

    [SerializeField]
    Touchable m_ScreenTch;

    List<Vector3> m_LPts = new List<Vector3>();

    [SerializeField]
    LineRenderer m_TrailPrefab;

    LineRenderer m_CurrenBrush;

    [SerializeField]
    List<LineRenderer> m_LTrails = new List<LineRenderer>();

    [SerializeField]
    GameObject m_RootBrush;

    [SerializeField]
    GameObject m_BTClear;

    [SerializeField]
    Touchable m_TchClear;

    void Start() {
      Vector2 _res = Vector2.zero;
      _res.x = Screen.width;
      _res.y = Screen.height;
      m_RndTex = new RenderTexture((int)_res.x, (int)_res.y, 0);
      m_Cam.targetTexture = m_RndTex;

      m_Tch.m_Dragged += RefreshSize;
      m_Tch.m_DraggedEnd += RefreshSize;

      m_Screen.GetMat().mainTexture = m_RndTex;

      // Puts the handle at local (1, 1) so the first RefreshSize works from a known size.
      var _pos = m_Tch.transform.localPosition;
      _pos.x = 1;
      _pos.y = 1;
      m_Tch.transform.localPosition = _pos;
      RefreshSize();
      m_ScreenTch.m_DraggedStart += StartDrawing;
      m_ScreenTch.m_Dragged += Drawing;
      m_ScreenTch.m_TouchUp += EndDrawing;

      // The clear button destroys every child of m_RootWrite; the point list and m_LTrails are
      // left as they are.
      m_TchClear.m_TouchDown += () => {
        m_RootWrite.ClearAllChild();
      };
    }

    void Update() {

      // Recreates the texture whenever the window size changes, so that the crop math in Compute
      // still maps one texel per screen pixel.
      if (Screen.width != m_RndTex.width || Screen.height != m_RndTex.height) {
        m_RndTex = new RenderTexture(Screen.width, Screen.height, 0);
        m_Cam.targetTexture = m_RndTex;
        m_Screen.GetMat().mainTexture = m_RndTex;
        Debug.Log("Screen Resize");
      }
    }

    /// <summary>
    /// Runs after the main camera has moved this frame, so the scanner view and the main view match
    /// before rendering.
    /// </summary>
    void LateUpdate() {
      m_Cam.transform.position = Camera.main.transform.position;
      m_Cam.orthographicSize = Camera.main.orthographicSize;
      Compute();

      m_RootWrite.transform.position = transform.position;
    }

    public void SetSize(Vector2 _size) {
      m_Tch.transform.localPosition = new Vector3(_size.x, _size.y, -1);
      RefreshSize();
    }

    /// <summary>
    /// Takes the screen's scale from the world offset between the root and the handle, with z
    /// forced to 1. Everything after this is placed in those units: corners at the edges, side
    /// borders shortened by 0.5, and top and bottom borders spanning the full width.
    /// </summary>
    void RefreshSize() {
      Vector3 scal = (m_Tch.transform.position - m_RootScreen.transform.position);
      scal.z = 1;
      m_Screen.transform.localScale = scal;
      m_AnchorScreen.Compute();

      m_CornerUL.transform.localPosition = new Vector3(0, m_Screen.transform.localScale.y, -1);
      m_CornerDR.transform.localPosition = new Vector3(m_Screen.transform.localScale.x, 0, -1);
      m_CornerUR.transform.localPosition = new Vector3(m_Screen.transform.localScale.x, m_Screen.transform.localScale.y, -1);

      m_BorderL.transform.localPosition = new Vector3(0, m_Screen.transform.localScale.y * 0.5f, -0.5f);
      m_BorderL.transform.localScale = new Vector3(1, m_Screen.transform.localScale.y - 0.5f, 1);

      m_BorderR.transform.localPosition = new Vector3(m_Screen.transform.localScale.x, m_Screen.transform.localScale.y * 0.5f, -0.5f);
      m_BorderR.transform.localScale = new Vector3(1, m_Screen.transform.localScale.y - 0.5f, 1);

      m_BorderU.transform.localPosition = new Vector3(m_Screen.transform.localScale.x * 0.5f, m_Screen.transform.localScale.y, -0.5f);
      m_BorderU.transform.localScale = new Vector3(m_Screen.transform.localScale.x, 1, 1);

      m_BorderD.transform.localPosition = new Vector3(m_Screen.transform.localScale.x * 0.5f, 0f, -0.5f);
      m_BorderD.transform.localScale = new Vector3(m_Screen.transform.localScale.x, 1, 1);

      for (int _i = 0; _i < m_LBxFit.Count; _i++) {
        m_LBxFit[_i].Compute();
      }

      m_LevierXray2.transform.localPosition = new Vector3(m_Screen.transform.localScale.x, 0.5f, 0);
      m_BTClear.transform.localPosition = new Vector3(0.5f, m_Screen.transform.localScale.y, 0);
    }

    /// <summary>
    /// Crops the full-view texture to the window. It uses the screen's local scale as its size in
    /// world units. Example: ortho size 5 and aspect 16/9 give a view of 17.78 x 10. A 4 x 2 window
    /// gives a texture scale of (0.225, 0.2). A root at (-4.44, -2.5), with the camera at the
    /// origin, sits (4.44, 2.5) from the view's lower-left corner, which gives an offset of (0.25,
    /// 0.25).
    /// </summary>
    void Compute() {
      Vector3 _pos = m_RootScreen.transform.position;
      Vector2 _camSize = Vector2.zero;
      _camSize.y = Camera.main.orthographicSize * 2;
      _camSize.x = _camSize.y * Camera.main.aspect;

      Vector2 _scal = m_Screen.transform.localScale;
      _scal.x /= _camSize.x;
      _scal.y /= _camSize.y;
      m_Screen.GetMat().mainTextureScale = _scal;

      Vector2 _screenOrigin = Camera.main.transform.position;
      _screenOrigin.x -= _camSize.x * 0.5f;
      _screenOrigin.y -= _camSize.y * 0.5f;

      Vector2 _localScreen = Vector2.zero;
      _localScreen.x = _pos.x - _screenOrigin.x;
      _localScreen.y = _pos.y - _screenOrigin.y;

      _localScreen.x /= _camSize.x;
      _localScreen.y /= _camSize.y;

      m_Screen.GetMat().mainTextureOffset = _localScreen;

      // Renders by hand into m_RndTex, then clears the active target so later rendering is not
      // redirected.
      RenderTexture.active = m_RndTex;
      m_Cam.Render();
      RenderTexture.active = null;
    }

    public void SetLayers(List<string> _Layers) {
      m_Cam.cullingMask = LayerMask.GetMask(_Layers.ToArray());
    }

    /// <summary>
    /// Adds the layer if it is absent, otherwise removes it, then rebuilds the whole mask from the
    /// list.
    /// </summary>
    public void ToggleLayer(string _layer) {
      if (!m_LMaskLayers.Contains(_layer)) {
        m_LMaskLayers.Add(_layer);
      } else {
        m_LMaskLayers.Remove(_layer);
      }
      SetLayers(m_LMaskLayers);
    }

    /// <summary>
    /// Flips the XRay layer whatever _value holds; ToogleXRay2 does the same for XRay2.
    /// </summary>
    public void ToogleXRay(bool _value) {
      ToggleLayer("XRay");
    }

    public void ToogleXRay2(bool _value) {
      ToggleLayer("XRay2");
    }


    /// <summary>
    /// Each drag starts a new stroke under m_RootBrush on the XRay layer. The stroke is recorded in
    /// m_LTrails, and the point list restarts with the first touch.
    /// </summary>
    void StartDrawing() {
      if (m_WriteEnabled) {
        m_CurrenBrush = instantiator.InstantiatePrefabForComponent<LineRenderer>(m_TrailPrefab);

        m_CurrenBrush.transform.parent = m_RootBrush.transform;
        m_CurrenBrush.transform.position = Vector3.zero;
        m_CurrenBrush.gameObject.layer = LayerMask.NameToLayer("XRay");
        m_LTrails.Add(m_CurrenBrush);
        m_LPts.Clear();
        m_LPts.Add(GetPos());
      }
    }
    /// <summary>
    /// Every drag event appends a point and pushes the whole list to the line again.
    /// </summary>
    void Drawing() {
      if (m_WriteEnabled) {
        m_LPts.Add(GetPos());
        m_CurrenBrush.SetVertexCount(m_LPts.Count);
        m_CurrenBrush.SetPositions(m_LPts.ToArray());
      }
    }
    void EndDrawing() {
      m_CurrenBrush = null;
    }

    Vector3 GetPos() {
      Vector3 _pos = m_Cam.ScreenToWorldPoint(m_TchMgr.MousePosition());

      // Brings the screen touchable's touch position into this object's local space, maps it
      // through the scanner camera and pins z at -1.
      _pos = transform.InverseTransformPoint(m_ScreenTch.GetMyTouchPosition());
      _pos = m_Cam.ScreenToWorldPoint(_pos);
      _pos.z = -1;

      return _pos;
    }

    public void ClearScreen() {
      m_RootWrite.ClearAllChild();
      m_LPts.Clear();
      m_CurrenBrush = null;
    }

    /// <summary>
    /// Turning drawing off also disables the screen collider and drops the current stroke; strokes
    /// already drawn stay.
    /// </summary>
    public void SetArdoise(bool _value) {
      m_WriteEnabled = _value;
      m_ScreenCollider.enabled = _value;
      if (!_value) {
        m_LPts.Clear();
        m_CurrenBrush = null;
      }
    }
  }
}
