/*
 * Exposes OnSushiCreated, an event that carries a Sushi.
 */
using System;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    public interface ISushiCreator
    {
        event Action<Sushi> OnSushiCreated;
    }
}
