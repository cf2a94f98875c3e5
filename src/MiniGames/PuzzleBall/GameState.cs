/*
 * Declares an empty GameState and the Level asset, which holds a mode, a move target, a tile map,
 * a grid size that defaults to 4, and a hint path.
 */
using System;

namespace MiniGames.PuzzleBall
{
    public class GameState
    {
        public GameState()
        {
        }
    }


    [Serializable]
    public class Level : UnityEngine.ScriptableObject
    {
        public enum LevelMode
        {
            Classic,
            Star
        }
        public LevelMode mode = LevelMode.Classic;
        public int targetMove;
        public TileP[] maps;
        public int size = 4;
        public UnityEngine.Vector3[] hintPath;

    }
}
