using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TalreLin.AccountServices.Profiles.Storage;
using TalreLin.School.Products;
using Ralvania.Profiles.Session;
using Ralvania.Profiles.Synchronization.State;
using Ralvania.Synchronization;
using UniRx;

namespace TalreLin.School.Profiles
{
    /// <summary>
    /// The state of a profile in the current product: the bytes of its save file (the "Profile"
    /// storage), with the file's last change under "last-modified". Each state set is passed on to
    /// the subscribers.
    /// </summary>
    public class ProfileStateManager : IProfileStateManager
    {
        readonly Subject<ICommit> commits = new Subject<ICommit>();
        readonly string path;

        public ProfileStateManager(IProfileSession session, IProductInfo product)
        {
            path = ProfileStorageUtility.ProfileStoragePath(session.Profile, product.Name);
        }

        public ICommit GetState()
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return new Commit(File.ReadAllBytes(path), new Dictionary<string, string>
            {
                { "last-modified", File.GetLastWriteTime(path).ToString(CultureInfo.InvariantCulture) }
            });
        }

        /// <summary>
        /// Null deletes the save file.
        /// </summary>
        public void SetState(ICommit state)
        {
            if (state == null)
            {
                File.Delete(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, state.Data);
            commits.OnNext(state);
        }

        public IDisposable Subscribe(IObserver<ICommit> observer)
        {
            return commits.Subscribe(observer);
        }
    }
}
