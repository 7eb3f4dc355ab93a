using System.Runtime.CompilerServices;
using Xunit;

// The stand-in engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Engine
    {
        /// <summary>The content server's address goes to this machine, as the Player's start routes it: a test that
        /// starts no content server gets a refusal from 127.0.0.1, not a look-up of the outside address.</summary>
        [ModuleInitializer]
        internal static void RouteContent() =>
            ContentService.ContentServer.Route(TalreLin.School.Books.BookInfoFetcher.root, Player.Scenes.ContentRootUrl);
    }
}
