/*
 * Exposes prefabs, sprites, tile data and hint paths assigned in the scene through one static
 * reference.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    public class MonoUtils : MonoBehaviour
    {
        public Tile tilePrefab;
        public TileHint tileHintPrefab;
        public TileHint tileHintPrefab2;
        public Sprite[] tileSprites;
        public TileP[] tilePs;
        public Sprite[] hintSprites;
        public Vector3Array[] hintPaths;
        public GameObject ballPrefab;
        public GameObject starPrefab;

        public static MonoUtils instance;
        void Awake()
        {
            // The last instance to run Awake replaces any earlier one, and instance is null until
            // one has.
            instance = this;
        }
    }
}
