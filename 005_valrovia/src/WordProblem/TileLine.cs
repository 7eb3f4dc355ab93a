using System.Collections.Generic;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// One row of a group's bar model, its tiles from left to right.
    /// </summary>
    public class TileLine
    {
        public List<ValueTileBase> list = new List<ValueTileBase>();
    }
}
