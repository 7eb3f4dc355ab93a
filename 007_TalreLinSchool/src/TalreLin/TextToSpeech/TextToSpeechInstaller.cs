/*
 * Chooses the text-to-speech implementation while the container is built. The injected settings'
 * Type picks one manager class, and its Enable flag goes into that manager's Settings argument.
 * Log and UAP are bound only as ITextToSpeechManager. Multiplexer and RTVoice are bound to every
 * interface they implement. A Type value not handled in the switch binds nothing, so resolving
 * ITextToSpeechManager later fails.
 */
using TalreLin.School.Products;

namespace TalreLin.TextToSpeech
{
    using UnityEngine;
    using global::Zenject;

    public class TextToSpeechInstaller : MonoInstaller
    {
        /// <summary>
        /// Injected into this installer before InstallBindings runs, so the settings must come from
        /// a parent context, not from this installer's own container.
        /// </summary>
        [Inject] private TextToSpeechSettings settings;
        
        public override void InstallBindings()
        {
            switch (settings.Type)
            {
                case TextToSpeechManagerType.Log:
                    Container.Bind<ITextToSpeechManager>()
                        .To<LogTextToSpeechManager>()
                        .AsSingle()
                        .WithArguments(new LogTextToSpeechManager.Settings
                        {
                            enabled = settings.Enable,
                        });
                    break;
                
                case TextToSpeechManagerType.UAP:
                    Container.Bind<ITextToSpeechManager>()
                        .To<UAPTextToSpeechManager>()
                        .AsSingle()
                        .WithArguments(new UAPTextToSpeechManager.Settings
                        {
                            enabled = settings.Enable,
                        });
                    break;
                
                case TextToSpeechManagerType.Multiplexer:
                    Container.BindInterfacesTo<MultiplexerTextToSpeechManager>()
                        .AsSingle()
                        .WithArguments(new RTVoiceTextToSpeechManager.Settings
                        {
                            enabled = settings.Enable,
                        });
                    break;
                
                case TextToSpeechManagerType.RTVoice:
                    Container.BindInterfacesTo<RTVoiceTextToSpeechManager>()
                        .AsSingle()
                        .WithArguments(new RTVoiceTextToSpeechManager.Settings
                        {
                            enabled = settings.Enable,
                        });
                    break;
            }
        }
    }
}
