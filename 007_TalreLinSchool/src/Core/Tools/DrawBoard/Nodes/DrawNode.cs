/*
 * An algorithm node that moves every pencil of the injected drawBoard one grid step in a fixed
 * direction. The direction comes as an enum value or is parsed from text. GetVector turns it into
 * a grid offset, and the board converts grid cells to world positions before each pencil is
 * animated.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.DrawBoard.Nodes
{
    public class DrawNode : AlgoNode
    {
        public enum Direction
        {
            Up,
            Down,
            Right,
            Left,
            UpLeft,
            UpRight,
            DownLeft,
            DownRight
            
        }
        
        [Inject] private DrawBoard drawBoard;
        private Direction direction;
        public DrawNode(Direction direction)
        {
            this.direction = direction;
        }

        /// <summary>
        /// Parsing ignores case, so "upleft" works; an unknown name makes Enum.Parse throw.
        /// </summary>
        public DrawNode(String direction) : this((Direction)System.Enum.Parse(typeof(Direction), direction, true))
        {}

        public static Vector2Int GetVector(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:
                    return Vector2Int.up;
                case Direction.Down:
                    return Vector2Int.down;
                case Direction.Right:
                    return Vector2Int.right;
                case Direction.Left:
                    return Vector2Int.left;
                case Direction.UpLeft:
                    // Diagonals add two unit steps: UpLeft is (-1, 1).
                    return Vector2Int.up + Vector2Int.left;
                case Direction.UpRight:
                    return Vector2Int.up + Vector2Int.right;
                case Direction.DownLeft:
                    return Vector2Int.down + Vector2Int.left;
                case Direction.DownRight:
                    return Vector2Int.down + Vector2Int.right;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }
        
        public override async UniTask Execute()
        {
            Vector2Int vector = GetVector(direction);
            
            foreach (DrawPencil pencil in drawBoard.Pencils)
            {
                // A pencil with no points yet starts from (0, 0), the default of Vector2Int.
                Vector2Int lastPoint = drawBoard.GetPencilPointsCoordinates(pencil).LastOrDefault();
                Vector2Int newPoint = lastPoint + vector;
                Vector2 lastPointPosition =  drawBoard.Board.GetPositionFromCoordinates(lastPoint);
                Vector2 newPointPosition = drawBoard.Board.GetPositionFromCoordinates(newPoint);
                // The move is the world-space difference between the two grid cells, so a diagonal
                // step travels farther than a straight one in the same one second.
                pencil.AnimateDirection(newPointPosition - lastPointPosition, 1f).SetEase(Ease.InOutCubic);
            }

            // The tweens are not awaited; the fixed 1.1 second wait outlasts their 1 second
            // duration before the node finishes.
            await UniTask.Delay(TimeSpan.FromSeconds(1.1f));
        }
    }
}
