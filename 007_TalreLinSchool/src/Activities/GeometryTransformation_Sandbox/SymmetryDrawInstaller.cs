/*
 * Zenject installer that binds the serialized SymmetryDraw instance into the container, so it can
 * be injected by its type.
 */
using UnityEngine;
using Zenject;
using VALROVIA.GeometryBoard;


namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    public class SymmetryDrawInstaller : MonoInstaller
    {
        #region Fields
        [SerializeField]
        private SymmetryDraw symmetryDraw;
        #endregion

        #region Public Methods
        public override void InstallBindings()
        {
            Container.BindInstance(symmetryDraw);
        }
        #endregion
    }
}
