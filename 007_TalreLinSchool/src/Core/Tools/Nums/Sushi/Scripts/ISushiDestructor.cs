/*
 * Exposes OnSushiDestroyed, an event that carries the Sushi concerned.
 */
using System;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    public interface ISushiDestructor
    {
        event Action<Sushi> OnSushiDestroyed;
    }
}
