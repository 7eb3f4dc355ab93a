using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.AccountServices.Profiles.Views
{
    /// <summary>
    /// The avatars a product's profiles are shown with, one per profile in turn.
    /// </summary>
    [Serializable]
    public class ProfileAvatarBundle
    {
        public List<Sprite> avatars = new List<Sprite>();

        public Sprite GetAvatar(int index) => avatars.Count == 0 ? null : avatars[index % avatars.Count];
    }
}
