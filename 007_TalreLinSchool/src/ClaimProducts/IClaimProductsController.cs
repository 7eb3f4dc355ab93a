/*
 * Declares one awaitable UniTask operation, ClaimProducts, with no arguments and no result value.
 */
using Cysharp.Threading.Tasks;

namespace TalreLin.School.ClaimProducts
{
    public interface IClaimProductsController
    {
        UniTask ClaimProducts();
    }
}
