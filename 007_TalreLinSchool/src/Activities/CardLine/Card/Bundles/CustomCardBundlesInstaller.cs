/*
 * Registers three card bundle loaders and two bundle localizers with the Zenject container under
 * shared interfaces, each as a single instance. The card manager receives each group as an
 * injected list and tries its members in turn, so every binding here adds one more way to build or
 * localize a bundle.
 */
using TalreLin.School.Activities.CardLine.Card.Bundles.Multiplication;
using TalreLin.School.Activities.CardLine.Card.Bundles.Fractions;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.Bundles.Localizers;
using TalreLin.School.Activities.CardLine.Card.Bundles.Numbers;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.Bundles
{
    public class CustomCardBundlesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ICardBundleLoader>().To<FractionCardBundleLoader>().AsSingle();
            Container.Bind<ICardBundleLoader>().To<NumberCardBundleLoader>().AsSingle();
            Container.Bind<ICardBundleLoader>().To<MultiplicationCardBundleLoader>().AsSingle();
            
            Container.Bind<ICardBundleLocalizer>().To<CardBundleLocalizer>().AsSingle();
            Container.Bind<ICardBundleLocalizer>().To<MoneyCardBundleLocalizer>().AsSingle();
        }
    }
}
