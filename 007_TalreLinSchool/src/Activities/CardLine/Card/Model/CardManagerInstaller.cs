/*
 * Binds a single shared CardManager, so every injection point receives the same instance with its
 * current bundle.
 */
using TalreLin.School.Activities.CardLine.Card.Bundles.Fractions;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.Model
{
    public class CardManagerInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CardManager>().ToSelf().AsSingle();
        }
    }
}
