using System.Globalization;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers
{
    /// <summary>
    /// The zoom of a question: the camera's size and the platforms' scale, by zoom level (1 is the closest), or given as
    /// "cameraSize/platformScale" in the zoom parameters.
    /// </summary>
    public class GroupingPlatformScaleController : MonoBehaviour
    {
        [SerializeField] private Camera targetCamera;
        [SerializeField] private float cameraSize = 5f;

        private float zoomCameraSize;
        private float platformScale;

        public void Initialize(int zoomLevel, string zoomParams, bool noParams)
        {
            zoomLevel = Mathf.Max(1, zoomLevel);
            zoomCameraSize = cameraSize * zoomLevel;
            platformScale = 1f;
            if (!noParams)
            {
                string[] values = zoomParams.Split('/');
                zoomCameraSize = float.Parse(values[0], CultureInfo.InvariantCulture);
                platformScale = float.Parse(values[1], CultureInfo.InvariantCulture);
            }
        }

        public void ConfigureCamera()
        {
            targetCamera.orthographicSize = zoomCameraSize;
        }

        public void ScalePlatform(GroupingPlatform platform)
        {
            platform.transform.localScale = Vector3.one * platformScale;
        }

        /// <summary>Centres a chain of count platforms on the camera.</summary>
        public void SetInitialPlatformPosition(GroupingPlatform root, int count)
        {
            Vector3 position = root.transform.position;
            position.x = targetCamera.transform.position.x - root.Width * (count - 1) / 2f;
            for (int i = 0; i < root.AttachedPlatforms.Count; i++)
            {
                root.AttachedPlatforms[i].transform.position = position + Vector3.right * root.Width * i;
            }
        }
    }
}
