/*
 * Shows a food item with a numeric label. Init must run first to find the "Num" text child; after
 * that, SetNum stores the value and updates the label.
 */
using UnityEngine;

namespace MiniGames.Snake
{
    public class Food : Item
    {
        private TextMesh _labelNum;
        private int _num;

        public int Num
        {
            get { return _num; }
            private set
            {
                _num = value;
                _labelNum.text = _num.ToString();
            }
        }

        public override void Init()
        {
            _labelNum = transform.Find("Num").GetComponent<TextMesh>();
            GoType = E_GoType.Food;
        }

        public void SetNum(int num)
        {
            Num = num;
        }
    }
}
