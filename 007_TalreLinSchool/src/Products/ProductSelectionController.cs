using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.School.Products.Menu;
using UnityEngine;

namespace TalreLin.School.Products
{
    /// <summary>
    /// Asks the user for a product through the product viewer of the open scene, and answers the product picked.
    /// A cancelled token cancels the choice and hides the viewer.
    /// </summary>
    public class ProductSelectionController
    {
        public async UniTask<Product> SelectProduct(CancellationToken cancellationToken)
        {
            var viewer = Object.FindObjectOfType<ProductViewer>();
            var choice = new UniTaskCompletionSource<Product>();
            using (cancellationToken.Register(() => choice.TrySetCanceled(cancellationToken)))
            {
                viewer.DoWithSelected("Select product", product => choice.TrySetResult(product));
                try
                {
                    return await choice.Task;
                }
                finally
                {
                    viewer.SetVisible(false);
                }
            }
        }
    }
}
