using System;
using System.Globalization;
using System.IO;

namespace Player
{
    /// <summary>
    /// The start: does what the engine's player does. Builds the ProjectContext from the scene table's installers, loads
    /// the boot scene (or the --scene given), then runs frames on the commands read from standard input or --script FILE.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = Scenes.Boot, script = null, data = null, language = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[i + 1]; break;
                    case "--script": script = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--language": language = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: Player [--scene NAME] [--script FILE] [--data DIR] [--language CODE]"); return 2;
                }
            }
            using var treatments = new TreatmentsService.TreatmentsServer(TreatmentsService.TreatmentsServer.FreePort());
            Scenes.TreatmentsRootUrl = treatments.RootUrl;
            var player = new Session(data);
            if (language != null)
            {
                // The device's language, by its culture code (fr, fr-FR): Unity names it in English (French).
                string name = CultureInfo.GetCultureInfo(CultureInfo.GetCultureInfo(language).TwoLetterISOLanguageName).EnglishName;
                UnityEngine.EngineLoop.SystemLanguage = Enum.TryParse(name, out UnityEngine.SystemLanguage device) ? device : UnityEngine.SystemLanguage.Unknown;
            }
            using var cloudStorage = new CloudStorage.CloudStorageServer(
                Path.Combine(UnityEngine.Application.persistentDataPath, "CloudStorage"), TreatmentsService.TreatmentsServer.FreePort());
            Scenes.CloudStorageRootUrl = cloudStorage.RootUrl;
            using var content = new ContentService.ContentServer(TreatmentsService.TreatmentsServer.FreePort());
            Scenes.ContentRootUrl = content.RootUrl;
            ContentService.ContentServer.Route(TalreLin.School.Books.BookInfoFetcher.root, Scenes.ContentRootUrl);
            player.Start(scene);
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!player.Run(line))
                {
                    break;
                }
            }
            player.Quit();
            return 0;
        }
    }
}
