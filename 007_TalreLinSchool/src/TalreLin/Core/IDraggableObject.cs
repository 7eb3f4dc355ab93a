using UnityEngine;

namespace TalreLin.Core
{
    /// <summary>
    /// Something the pointer picks up, moves and drops; positions are in world space.
    /// </summary>
    public interface IDraggableObject
    {
        void StartMove(Vector2 position);

        void Move(Vector2 position);

        void EndMove();
    }
}
