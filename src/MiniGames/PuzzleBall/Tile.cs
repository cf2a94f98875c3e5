/*
 * The level data types PuzzleBall's level classes hold: the tile and hint prefabs' components, a
 * tile's map entry and a hint path. Nothing here reads their data: there is no board.
 */
using System;
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    public class Tile : MonoBehaviour
    {
    }

    public class TileHint : MonoBehaviour
    {
    }

    [Serializable]
    public class TileP
    {
    }

    [Serializable]
    public class Vector3Array
    {
    }
}
