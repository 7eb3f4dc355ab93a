/*
 * Returns the model's sushis as an enumerable through GetSushis.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    public interface ISushiModel
    {
        IEnumerable<Sushi> GetSushis();
    }
}
