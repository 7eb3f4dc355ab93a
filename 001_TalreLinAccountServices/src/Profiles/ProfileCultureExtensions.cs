/*
 * Reads and writes a profile's culture through a ProfileCultureMetadata entry in the profile's
 * metadata list. GetCulture turns the name from GetCultureName into a CultureInfo. SetCulture
 * replaces any entries already there.
 */
using System.Globalization;
using System.Linq;
using Ralvania.Profiles;

namespace TalreLin.AccountServices.Profiles
{
    /// <summary>
    /// The culture of a profile, kept in its metadata; none until one is set.
    /// </summary>
    public static class ProfileCultureExtensions
    {
        public static string GetCultureName(this IProfile profile)
        {
            return profile.Metadata.OfType<ProfileCultureMetadata>().FirstOrDefault()?.cultureName;
        }

        public static CultureInfo GetCulture(this IProfile profile)
        {
            var name = profile.GetCultureName();
            return name == null ? null : CultureInfo.GetCultureInfo(name);
        }

        public static void SetCulture(this IProfile profile, CultureInfo culture)
        {
            // Removing first leaves a single entry, so the first one GetCultureName finds is the
            // one just set.
            profile.Metadata.RemoveAll(m => m is ProfileCultureMetadata);
            profile.Metadata.Add(new ProfileCultureMetadata { cultureName = culture.Name });
        }
    }
}
