/*
 * Layout contract: update positions from an index, read position i, and toggle auto-update.
 */
using UnityEngine;

namespace TalreLin.School.Core.Layouts
{
    public interface IDistributor
    {

        void UpdateLayout(int fromIndex = -1);

        Vector3 GetPosition(int i);

        bool AutoUpdate { get; set; }

    }
}
