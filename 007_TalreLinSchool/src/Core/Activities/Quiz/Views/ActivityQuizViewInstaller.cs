/*
 * Binds the serialized view settings as a single instance, and one ActivityQuizViewController per
 * sub-container.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    public class ActivityQuizViewInstaller : MonoInstaller
    {
        [SerializeField] [InjectOptional] private ActivityQuizViewController.Settings settings;

        public override void InstallBindings()
        {
            Container.Bind<ActivityQuizViewController.Settings>().FromInstance(settings).AsSingle();
            Container.Bind<ActivityQuizViewController>().AsSingle().MoveIntoAllSubContainers();
        }
    }
}
