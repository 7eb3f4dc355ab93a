using UnityEngine;

namespace TalreLin.SimpleBuild
{
    /// <summary>
    /// Takes pictures through its camera: the camera renders into a texture of the screen's size, which is read back.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class ScreenRecorder : MonoBehaviour
    {
        public Texture2D CaptureScreenShot()
        {
            Camera recorder = GetComponent<Camera>();
            var target = new RenderTexture(Screen.width, Screen.height, 24);
            recorder.targetTexture = target;
            recorder.Render();
            RenderTexture.active = target;
            var picture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            picture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            picture.Apply();
            recorder.targetTexture = null;
            RenderTexture.active = null;
            Destroy(target);
            return picture;
        }
    }
}
