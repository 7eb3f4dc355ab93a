using UnityEngine;
using Zenject;

namespace TalreLin.School.Hub.SessionGuidelines.Sandbox.Scripts
{
    /// <summary>
    /// Gives the sandbox's question system the two roots it places its views under: the root
    /// holding the achievements menu ("HubRoot") and the sandbox's root above it ("GymRoot").
    /// </summary>
    public class SandboxQuestionInstaller : Installer<Transform, Transform, SandboxQuestionInstaller>
    {
        [Inject]
        private Transform hubRoot;
        [Inject]
        private Transform gymRoot;

        public override void InstallBindings()
        {
            Container.BindInstance(hubRoot).WithId("HubRoot");
            Container.BindInstance(gymRoot).WithId("GymRoot");
        }
    }
}
