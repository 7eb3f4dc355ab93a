/*
 * Reports whether a product session has a play session that is currently playing; a null play
 * session counts as not playing.
 */
using Ralvania.Profiles.Session;

namespace TalreLin.School.Profiles.Sessions {
    public static class IProfileSessionExtensions {
        public static bool IsPlaying(this IProductProfileSession session) {
            return session.PlaySession is null == false && session.PlaySession.IsPlaying;
        }
    }
}
