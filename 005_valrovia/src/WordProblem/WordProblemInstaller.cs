using Zenject;
using UnityEngine;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// Binds the board's prefabs (tile, bracket, group) for WorldProblemMain.
    /// </summary>
    public class WordProblemInstaller : MonoInstaller
    {
        [SerializeField] WorldProblemMain.Settings settings;

        public override void InstallBindings()
        {
            Container.BindInstance(settings);
        }
    }
}
