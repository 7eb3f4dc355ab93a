/*
 * Lists the device's profiles as buttons copied from a hidden template, and lets a home player add
 * and pick them. Start hides the template, hooks the add button and calls Refresh. Refresh
 * destroys the previous copies and builds one per Profile in the manager's order, then turns
 * adding off at the maximum. AddProfile calls Refresh after each addition, so the button list
 * stays in step with the manager. Picking selects the profile and starts a session, reusing the
 * one already made for that profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.AccountServices.Profiles.Views;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.AccountServices.MainMenu
{
    /// <summary>
    /// The profile picker of a player at home: a button per profile of the device (a copy of the template, with the
    /// profile's nickname and avatar), which selects the profile and starts its session, and a name field with an add
    /// button that adds a profile, up to the product's maximum.
    /// </summary>
    public class MainMenuController : MonoBehaviour
    {
        [Inject] private ProfileManager profileManager;
        [Inject] private IProfileSessionManager profileSessionManager;
        [SerializeField, InjectOptional] private Settings settings;
        [SerializeField, InjectOptional] private ProfileAvatarBundle avatarBundle;

        [SerializeField] private Button profileButtonTemplate;
        [SerializeField] private InputField newProfileName;
        [SerializeField] private Button addProfileButton;

        private readonly List<Button> profileButtons = new List<Button>();

        private void Start()
        {
            // The template is only the model for the copies, so it is hidden rather than shown as
            // a profile of its own.
            profileButtonTemplate.gameObject.SetActive(false);
            addProfileButton.onClick.AddListener(AddProfile);
            Refresh();
        }

        private void Refresh()
        {
            foreach (var button in profileButtons)
            {
                Destroy(button.gameObject);
            }
            profileButtons.Clear();

            var index = 0;
            // Only entries of type Profile get a button, and index counts just those, so the name
            // and avatar follow button order; for example, the third profile gets avatar 2.
            foreach (var profile in profileManager.OfType<Profile>())
            {
                var button = Instantiate(profileButtonTemplate, profileButtonTemplate.transform.parent);
                button.name = "Profile" + index;
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<Text>().text = profile.Nickname;
                // With no avatar bundle injected or set in the scene, the button's sprite is null.
                button.GetComponent<Image>().sprite = avatarBundle?.GetAvatar(index);
                // Each iteration's profile is captured on its own, so every button picks its own
                // profile.
                button.onClick.AddListener(() => Pick(profile).Forget());
                profileButtons.Add(button);
                index++;
            }
            // With the default maximum of 6, the add button goes off once six profiles are listed.
            addProfileButton.interactable = index < settings.maxProfiles;
        }

        private void AddProfile()
        {
            var name = newProfileName.text.Trim();
            // A blank name is ignored. The count is checked again here because Count covers every
            // entry of the manager, not just the listed Profile ones.
            if (name.Length == 0 || profileManager.Count() >= settings.maxProfiles)
            {
                return;
            }
            profileManager.Add(new Profile { Nickname = name });
            newProfileName.text = "";
            Refresh();
        }

        private async UniTask Pick(IProfile profile)
        {
            profileManager.Select(profile);
            // A profile picked a second time starts the session already made for it, not a new
            // one.
            var session = profileSessionManager.Sessions.FirstOrDefault(s => s.Profile.Equals(profile))
                ?? profileSessionManager.Create(profile);
            await session.Start();
        }

        [Serializable]
        public class Settings
        {
            public int maxProfiles = 6;
        }
    }
}
