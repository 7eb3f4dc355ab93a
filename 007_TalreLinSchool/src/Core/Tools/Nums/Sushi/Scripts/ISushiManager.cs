/*
 * Tracks sushis: exposes them as an enumerable, plus events carrying a Sushi on registration and
 * unregistration.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    public interface ISushiManager
    {
        event Action<Sushi> OnSushiRegistered;
        event Action<Sushi> OnSushiUnRegistered;
        IEnumerable<Sushi> Sushis { get; }
    }
}
