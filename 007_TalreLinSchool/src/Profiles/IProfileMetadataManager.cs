/*
 * Reads and writes a profile's state for one product as an ICommit, and deletes a profile's
 * metadata without taking a product argument.
 */
using Ralvania.Profiles;
using Ralvania.Synchronization;
using TalreLin.School.Products;

namespace TalreLin.School.Profiles
{
    public interface IProfileMetadataManager
    {
        ICommit GetProfileState(IProfile profile, IProductInfo product);
        void SetProfileState(ICommit state, IProfile profile, IProductInfo product);
        void DeleteMetadata(IProfile profile);
    }
}
