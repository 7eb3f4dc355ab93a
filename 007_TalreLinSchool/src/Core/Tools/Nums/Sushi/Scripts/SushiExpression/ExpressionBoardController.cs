/*
 * Collects sushi expressionables, groups the ones that sit close together and share a factor, and
 * passes the result to a board view. Add and Remove keep the source list free of duplicates and
 * subscribe or unsubscribe each item's update event. Any change, whether to the list or from an
 * item's event, rebuilds the whole display through RefreshView. Multiplication and division sushis
 * are grouped apart, each group becoming a SushiArrayExpressionMerger while lone items are shown
 * as they are.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Scripts.SushiExpression;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public class ExpressionBoardController : MonoBehaviour
    {
        [SerializeField] private ExpressionBoardView expressionBoardView;
        /// <summary>
        /// Two sushis count as neighbours only when SushiUtils.DistanceBeteewnSushis between them
        /// is below this value.
        /// </summary>
        [SerializeField] private float mergeDistance = 3;
        [SerializeField] private List<ISushiExpressionable> expressionablesSources = new List<ISushiExpressionable>();

        public void AddExpressionable( ISushiExpressionable expressionable )
        {
            if ( !expressionablesSources.Contains( expressionable ) )
            {
                expressionablesSources.Add( expressionable );
                expressionable.OnExpressionUpdated += OnExpressionRefreshed;
                RefreshView();
            }
        }

        public void RemoveExpressionable( ISushiExpressionable expressionable )
        {
            if ( expressionablesSources.Contains( expressionable ) )
            {
                expressionablesSources.Remove( expressionable );
                expressionable.OnExpressionUpdated -= OnExpressionRefreshed;
                RefreshView();
            }
        }

        private void OnExpressionRefreshed( IExpressionable expressionable )
        {
            RefreshView();
        }

        private void RefreshView()
        {
            List<IExpressionable> expressionFormatedList = new List<IExpressionable>();
            // Splitting by DivisionMode means a multiplication sushi and a division sushi never
            // end up in the same group.
            List<ISushiExpressionable> multiplicationList = expressionablesSources.Where( x => !x.Sushi.DivisionMode ).ToList();
            List<ISushiExpressionable> divisionList = expressionablesSources.Where( x => x.Sushi.DivisionMode ).ToList();
            expressionFormatedList.AddRange( MergeExpressions( multiplicationList, false ) );
            expressionFormatedList.AddRange( MergeExpressions( divisionList, true ) );
            expressionBoardView.DisplayerExpressionables( expressionFormatedList );
        }

        /// <summary>
        /// Returns the groups first, in the order their first member was reached, followed by the
        /// items that joined no group.
        /// </summary>
        private List<IExpressionable> MergeExpressions( List<ISushiExpressionable> sushisExpressionables, bool division )
        {
            List<IExpressionable> expressionAndMergerList = new List<IExpressionable>();

            for ( int j = 0; j < sushisExpressionables.Count; j++ ) // cherche tous les sushis connxes au sushi de l'index j
            {
                ISushiExpressionable dieuLeChef = sushisExpressionables[ j ];
                List<ISushiExpressionable> chefStatues = new List<ISushiExpressionable>();
                chefStatues.Add( dieuLeChef );
                // A breadth-first walk: chefStatues grows while it is scanned, so each added item
                // is itself checked for neighbours. Example: A is 3x4, B is 3x5 near A, C is 2x5
                // near B but far from A; A pulls in B on the shared multiplier 3, then B pulls in
                // C on the shared multiplicand 5, giving one group of three.
                for ( int i = 0; i < chefStatues.Count; i++ )
                {
                    dieuLeChef = chefStatues[ i ];

                    for ( int k = 0; k < sushisExpressionables.Count; k++ )
                    {
                        ISushiExpressionable suspect = sushisExpressionables[ k ];
                        var multiple = dieuLeChef.Sushi.Multiplier == suspect.Sushi.Multiplier;
                        var partage = dieuLeChef.Sushi.Multiplicand == suspect.Sushi.Multiplicand;

                        if ( !chefStatues.Contains( suspect ) && ( multiple || partage ) && SushiUtils.DistanceBeteewnSushis( dieuLeChef.Sushi, suspect.Sushi ) < mergeDistance )
                        {
                            chefStatues.Add( suspect );
                        }
                    }
                }

                // A group of one stays in the list and is added on its own at the end.
                if ( chefStatues.Count > 1 ) // on cree le representant
                {
                    var merger = new SushiArrayExpressionMerger( chefStatues , division );
                    expressionAndMergerList.Add( merger );
                    sushisExpressionables = sushisExpressionables.Except( chefStatues ).ToList();
                    // The group, which holds the item at j, leaves the list and later entries move
                    // down; j-- makes the next pass look at slot j again instead of skipping what
                    // moved there.
                    j--;
                }

            }

            expressionAndMergerList.AddRange( sushisExpressionables );
            return expressionAndMergerList;
        }

        private void OnDestroy()
        {
            foreach ( var expressionable in expressionablesSources )
            {
                if ( expressionable != null )
                {
                    expressionable.OnExpressionUpdated -= OnExpressionRefreshed;
                }
            }
        }
    }
}
