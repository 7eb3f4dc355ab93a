using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    /// <summary>
    /// The first version of this is not distributed but rather a centralised version,
    /// there is no manager for all, and it has a direct dependency on the sushi manager to maintain a list.
    /// </summary>
    public class SushiExpressionManager : MonoBehaviour
    {
        [Inject] private SushiManager sushiManager;
        [SerializeField] private ExpressionBoardController expressionBoardController;

        private void Awake()
        {
            // Follows registration so every object with an expressionable component is added to
            // the board and removed again when unregistered.
            sushiManager.OnSushiRegistered += AddSushi;
            sushiManager.OnSushiUnRegistered += RemoveSushi;
        }

        private void AddSushi( Sushi sushi )
        {
            var expressionable = sushi.GetComponent<ISushiExpressionable>();
            if ( expressionable != null )
            {
                expressionBoardController.AddExpressionable( expressionable );
            }
        }

        private void RemoveSushi( Sushi sushi )
        {
            var expressionable = sushi.GetComponent<ISushiExpressionable>();
            if ( expressionable != null )
            {
                expressionBoardController.RemoveExpressionable( expressionable );
            }
        }

        private void OnDestroy()
        {
            // The manager may already be destroyed during teardown, so it is checked before
            // unsubscribing.
            if ( sushiManager )
            {
                sushiManager.OnSushiRegistered-= AddSushi;
                sushiManager.OnSushiUnRegistered -= RemoveSushi;
            }
        }
    }
}
