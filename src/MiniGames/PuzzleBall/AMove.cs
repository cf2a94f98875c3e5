/*
 * Serializable record of one tile moved from one position to another.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    [System.Serializable]
    public class AMove
    {
        public Tile tile;
        public Vector3 fromPosition;
        public Vector3 toPosition;
    }
}
