/*
 * Zenject installer that binds the serialized GeometryBoardMain instance, so the [Inject]
 * GeometryBoardMain fields of the achievement state managers receive it.
 */
using UnityEngine;
using Zenject;
using VALROVIA.GeometryBoard;
using TalreLin.Math.Sandbox;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox
{
    public class GeometryBoardGameInstaller : MonoInstaller
    {
        #region Fields
        [SerializeField]
        private GeometryBoardMain geometryBoardMain;
        #endregion

        #region Public Methods
        public override void InstallBindings()
        {
            Container.BindInstance(geometryBoardMain);
        }
        #endregion
    }
}
