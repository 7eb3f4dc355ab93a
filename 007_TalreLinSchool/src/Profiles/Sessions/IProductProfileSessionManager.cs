/*
 * Session manager that is also a Zenject factory building a product session from a profile and
 * product info; it exposes the current product and every product session, and removes a session by
 * profile and product.
 */
using System.Collections;
using System.Collections.Generic;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using Ralvania.Synchronization;
using TalreLin.School.Products;
using Zenject;

namespace TalreLin.School.Profiles.Sessions
{
    public interface IProductProfileSessionManager : IProfileSessionManager,
        IFactory<IProfile, IProductInfo, IProductProfileSession>
    {
        IProductInfo CurrentProduct { get; }

        IEnumerable<IProductProfileSession> ProductSessions { get; }

        void Remove(IProfile profile, IProductInfo product);
    }
}
