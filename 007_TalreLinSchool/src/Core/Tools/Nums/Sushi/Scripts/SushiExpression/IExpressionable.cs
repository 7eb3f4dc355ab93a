/*
 * An item with an expression string and a Vector3 position, raising an event that carries itself
 * when its expression updates.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public interface IExpressionable
    {
        event Action<IExpressionable> OnExpressionUpdated; 
        string Expression { get; }
        Vector3 Position { get; }
    }
}
