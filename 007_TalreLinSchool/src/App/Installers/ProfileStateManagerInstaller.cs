/*
 * Makes the generic profile-state installer, closed over ProfileStateManager, creatable as an
 * asset from the editor menu.
 */
using UnityEngine;

namespace TalreLin.School.App.Installers
{
    using TalreLin.AccountServices.Installers;
    using TalreLin.School.Profiles;

    [CreateAssetMenu(menuName = "TalreLin/School/Create ProfileStateManagerInstaller", fileName = "ProfileStateManagerInstaller", order = 1)]
    public class ProfileStateManagerInstaller : ProfileStateManagerScriptableInstaller<ProfileStateManager>
    {
    }
}
