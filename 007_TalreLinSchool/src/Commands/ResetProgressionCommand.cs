/*
 * Resets a profile's progress in a fixed order. It clears node status while raising its version by
 * one, resets and saves progression, then clears and saves sticker instances and packs. After that
 * it flags the profile's storage dirty, persists all changes and reloads the profile session. The
 * saves and the persist all run before the awaited reload at the end.
 */
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Commands;
using TalreLin.Commands;
using TalreLin.School.Core.Progression;
using TalreLin.School.Stickers;
using TalreLin.School.Stickers.Packs;
using System;
using System.Threading;
using TalreLin.AccountServices.Storage;
using Ralvania.Profiles.Session;
using UnityEngine;

namespace TalreLin.School.Commands
{
    public class ResetProgressionCommand : IResetProgressionCommand, ICommand
    {
        readonly IProfileSession profileSession;
        readonly StatusManager status;
        readonly ProgressionStatusManager progressionStatusSystem;
        readonly StickerInstanceManager stickerInstanceManager;
        readonly StickerPackManager stickerPackManager;
        readonly DataStorageManager dataStorageManager;

        public ResetProgressionCommand(IProfileSession profileSession, StatusManager status, ProgressionStatusManager progressionStatusSystem, StickerInstanceManager stickerInstanceManager, StickerPackManager stickerPackManager, DataStorageManager dataStorageManager)
        {
            this.profileSession = profileSession;
            this.status = status;
            this.progressionStatusSystem = progressionStatusSystem;
            this.stickerInstanceManager = stickerInstanceManager;
            this.stickerPackManager = stickerPackManager;
            this.dataStorageManager = dataStorageManager;
        }

        public async UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null)
        {
            Debug.Log($"===> Reset progression for profile {profileSession.Profile}");

            // The version is read before Reset, so the reset status gets the previous value plus
            // one, for example 4 becomes 5.
            var currentStatusVersion = status.Status.version;

            // Reset node status
            status.Reset();
         
            // Reset progression system
            status.Status.version = currentStatusVersion + 1;
            progressionStatusSystem.Reset();
            progressionStatusSystem.Save();

            // Reset stickers
            stickerInstanceManager.ClearState();
            stickerPackManager.ClearState();
            // Instances are saved under the explicit key "Stickers/Instances", while packs use
            // their own default.
            stickerInstanceManager.SaveState("Stickers/Instances");
            stickerPackManager.SaveState();

            // Persist changes
            dataStorageManager.SetDirty(profileSession.Profile.Id, true);
            // The profile's id is flagged dirty just before PersistChanges, so the profile is
            // marked for writing in the same persist.
            dataStorageManager.PersistChanges();

            // Reload profile
            await profileSession.Reload();
        }
    }
}
