/*
 * On desktop standalone players only, drops out of full screen once at startup and sizes the
 * window to a fraction of the monitor resolution. Start runs the SetNewScreenResolution coroutine,
 * which waits for the frame end so the switch to windowed mode applies before any sizes are read.
 */
using System.Collections;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class DesktopScreenResizer : MonoBehaviour
    {
        /// <summary>
        /// Fraction applied to both monitor dimensions; 0.9 turns 1920x1080 into 1728x972 after
        /// rounding.
        /// </summary>
        [SerializeField]
        private float resizeFactor = 0.9f;
        [SerializeField]
        private FullScreenMode mode = FullScreenMode.Windowed;
        [SerializeField]
        private bool ForceExitFullScreen = true;

        private IEnumerator Start()
        {
            if (Application.platform == RuntimePlatform.LinuxPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer)
            {
                yield return SetNewScreenResolution();
            }
        }

        private IEnumerator SetNewScreenResolution()
        {
            if (Screen.fullScreen && !ForceExitFullScreen)
            {
                Debug.Log("Not resizing window as resolution is full screen and we don't force exiting it");
                yield break;
            }

            Screen.fullScreen = false;
            // Screen.fullScreen changes take effect at the end of the frame, so the check below
            // sees the result of the switch.
            yield return new WaitForEndOfFrame();
            
            var resolution = Screen.currentResolution;

            Resolution preferedResolution = resolution;
            // If the display is still full screen, the native resolution is kept unscaled.
            if(!Screen.fullScreen)
            {
                preferedResolution.width = (int) Mathf.Round(resolution.width * resizeFactor);
                preferedResolution.height = (int) Mathf.Round(resolution.height * resizeFactor);
            }

            Debug.LogFormat("Force resolution {0:#}% of screen resolution from {1} to {2} ",
                resizeFactor *100,
                resolution,
                preferedResolution);
            Screen.SetResolution(preferedResolution.width, 
                preferedResolution.height, mode);
        }
    }
}
