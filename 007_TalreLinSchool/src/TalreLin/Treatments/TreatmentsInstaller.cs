/*
 * Registers the treatments services with Zenject. An inspector flag binds either the stub client
 * or the web client, and a single TreatmentsManager is bound with its debug flag taken from
 * another field. After the context starts, optional demo settings can assign a custom account ID
 * to that manager.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.Treatments
{
    public class TreatmentsInstaller : MonoInstaller<TreatmentsInstaller>
    {
        [SerializeField]
        string treatmentsRootUrl;

        [SerializeField]
        bool useStubTreatmentsClient;

        [SerializeField]
        bool makeManagerVerbose;

        [InjectOptional]
        School.Demo.DemoManagerInstaller.Settings demoSettings;

        public override void InstallBindings()
        {
            // Bind the Client
            if (useStubTreatmentsClient)
            {
                Debug.LogWarning("Using the stub treatments client");
                // Only the web client needs a request handler, so none is bound here.
                Container.Bind<ITreatmentsClient>().To<TreatmentsClientStub>().AsSingle();
            }
            else
            {
                Container.Bind<IObservableWebRequestHandler>().To<ObservableWebRequestHandler>().AsSingle();
                // The serialized root URL becomes the web client's constructor argument.
                Container.Bind<ITreatmentsClient>().To<TreatmentsClientWeb>().AsSingle().WithArguments(treatmentsRootUrl);
            }

            // Bind the manager
            Container.Bind<TreatmentsManager>().ToSelf().AsSingle().WithArguments(new TreatmentsManager.Settings
            {
                debug = makeManagerVerbose
            });
        }

        public override void Start()
        {
            base.Start();

            // Some shortcuts for development
            if (demoSettings != null && demoSettings.useCustomAccountID)
            {
                Container.Resolve<TreatmentsManager>().SetAccountID(demoSettings.customAccountID);
            }
        }
    }
}
