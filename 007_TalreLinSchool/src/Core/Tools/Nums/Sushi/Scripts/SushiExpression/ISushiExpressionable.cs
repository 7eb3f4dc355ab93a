using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    /// <summary>
    /// The Idea is too have a set of sushi that are distributed in space.
    /// Then using an expressionManager will show the multiplication that the sushis form to represent on an UI element.
    /// </summary>
    public interface ISushiExpressionable : IExpressionable
    {
        /// <summary>
        /// The object whose factors and position the expression describes.
        /// </summary>
        Sushi Sushi { get; }
    }

    /// <summary>
    /// Will return a string that can be displayed
    /// returns a set of  position
    /// </summary>
    public interface IExpressionable
    {
        string Expression { get; }
        Vector3 Position { get; }
        event Action<IExpressionable> OnExpressionUpdated;
    }
}
