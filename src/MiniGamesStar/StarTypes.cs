/*
 * Star colours (the values index the star sprite list) and the saved board: one star colour per
 * cell of the 10x10 board, -1 for an empty cell.
 */
using System;

namespace MiniGamesStar
{
    public enum E_StarType
    {
        Blue = 0,
        Green = 1,
        Purple = 2,
        Red = 3,
        Yellow = 4,
    }

    [Serializable]
    public class SaveStarScene
    {
        public int[] ArrStarsType = NewBoard();

        private static int[] NewBoard()
        {
            int[] cells = new int[100];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = -1;
            }
            return cells;
        }
    }
}
