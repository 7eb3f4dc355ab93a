/*
 * Extends the teacher/student login so that a product is chosen after login and lost profiles are
 * retrieved. Login and CheckOrRefreshSession both run the base flow first. When the product
 * manager has no current product, they ask the selection controller for one and store it. Both
 * then await profile retrieval.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using TalreLin.AccountServices.Login.Controllers;
using TalreLin.AccountServices.Login.Utilities;
using TalreLin.School.Products;
using TalreLin.School.Profiles;
using Zenject;

namespace TalreLin.School.LoginAccess
{
	public class SchoolTeacherStudentLoginFlowController : TeacherStudentLoginFlowController
	{
		[Inject] private readonly ProfileStorageRetriever profileStorageRetriever;
		[Inject] private ProductManager productManager;
		[Inject] private ProductSelectionController productSelectionController;

		protected override async UniTask<VALROVIA.Backend.UserBackend.IUserInfo> Login(CancellationToken token = default)
		{
			var userInfo = await base.Login(token);

			if (productManager.Current == null)
			{
				Product product = null;
				try
				{
					product = await productSelectionController.SelectProduct(token);
				}
				catch (OperationCanceledException operationCanceled)
				{
					throw operationCanceled;
				}
				finally
				{
					// The finally block runs on success, cancellation or any failure. A product
					// still null here, whether returned or left by an exception, forces logout
					// while the exception keeps propagating.
					if (product != null)
					{
						productManager.Current = product;
					}
					else
					{
						loginAccess.ForceLogout();
					}
				}
			}

			await profileStorageRetriever.RetrieveLostProfiles(token);
			return userInfo;
		}

		protected override async UniTask CheckOrRefreshSession(CancellationToken cancellationToken)
		{
			await base.CheckOrRefreshSession(cancellationToken);
			
			if (productManager.Current == null)
			{
				try
				{
					var product = await productSelectionController.SelectProduct(cancellationToken);
					productManager.Current = product;
				}
				catch (OperationCanceledException e)
				{
					loginAccess.ForceLogout();
					throw new LoginException(e.Message ?? "");
				}
			}
			
			await profileStorageRetriever.RetrieveLostProfiles(cancellationToken);
		}
	}
}
