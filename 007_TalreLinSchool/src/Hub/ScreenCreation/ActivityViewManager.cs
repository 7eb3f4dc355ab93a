using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
    /// <summary>
    /// The activities' views on the hub: the card prefabs, the stars a card shows, and the opening of an activity: the
    /// status opens it (in the session the hub has open) and its scene replaces the hub under the profile's context.
    /// The scene of each activity comes from the activity-to-scene table (CSV rows: activity name, scene name).
    /// </summary>
    public class ActivityViewManager : MonoBehaviour
    {
        [SerializeField] private GameObject activityCardPrefab;
        [SerializeField] private GameObject smallActivityCardPrefab;
        [SerializeField] private TextAsset activityScenes;

        [Inject] private StatusManager statusManager;
        [Inject] private ISceneContextLoader sceneContextLoader;

        public GameObject ActivityCardPrefab => activityCardPrefab;
        public GameObject SmallActivityCardPrefab => smallActivityCardPrefab;

        /// <summary>
        /// The stars a card shows; -1 (none shown) for an activity that is not tracked.
        /// </summary>
        public int GetStars(IActivityInfo activityInfo)
        {
            return activityInfo.IsTrackable() ? statusManager.Status.GetActivityStars(activityInfo) : -1;
        }

        /// <summary>
        /// The scene of the activity; null when the table has none yet.
        /// </summary>
        public string GetScene(string activityName)
        {
            return activityScenes.text.Split('\n')
                .Select(line => line.Trim().Split(','))
                .Where(row => row.Length == 2 && row[0].Trim() == activityName)
                .Select(row => row[1].Trim())
                .FirstOrDefault();
        }

        public void LaunchActivity(IActivityInfo activityInfo, StatusInfo.FromPath fromPath)
        {
            string scene = GetScene(activityInfo.Name);
            if (scene == null)
            {
                Debug.LogWarning("No scene for the activity " + activityInfo.Name);
                return;
            }

            var status = statusManager.Status;
            status.OpenActivity(activityInfo, fromPath);
            if (activityInfo.ToolType == ActivityToolType.Quiz)
            {
                status.launchedOneQuiz = true;
            }
            else if (activityInfo.ToolType == ActivityToolType.Sandbox)
            {
                status.launchedOneSandbox = true;
            }
            statusManager.SaveStatus();

            sceneContextLoader.LoadSceneAsync(scene, LoadSceneMode.Single, LoadSceneRelationship.Sibling).Forget();
        }
    }
}
