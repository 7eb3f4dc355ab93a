/*
 * A profile session that also knows which product it belongs to.
 */
using TalreLin.School.Products;
using TalreLin.Views;
using Ralvania.Profiles.Session;
using Zenject;

namespace TalreLin.School.Profiles.Sessions
{
    public interface IProductProfileSession : IProfileSession
    {
        IProductInfo ProductInfo { get; }
    }
}
