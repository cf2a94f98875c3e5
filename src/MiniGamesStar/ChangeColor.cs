/*
 * Shows a colour picker above a selected StarItem. The picker offers the four star types other
 * than the item's own, plus a reset slot. Init must run first: it finds the five slots named Item1
 * to Item5 and marks the fifth as reset. Show moves the panel above the item, clamps it between
 * 215 and 505 and shifts the arrow so it still points at the item. IsTouchOnItem tells which slot
 * a position hits.
 */
using UnityEngine;

namespace MiniGamesStar
{
    /// <summary>
    /// 颜色切换
    /// </summary>
    public class ChangeColor : MonoBehaviour
    {
        private ItemChangeColor[] _item;
        private Transform _transArrow;

        public void Init()
        {
            _item = new ItemChangeColor[5];

            for (int i = 0; i < 5; i++)
            {
                var goItem = transform.Find(string.Format("Item{0}", i + 1));
                var item = goItem.gameObject.AddComponent<ItemChangeColor>();
                item.Init();
                if (i == 4)
                {
                    item.IsResetBtn = true; // 最后为重置按钮
                }
                _item[i] = item;
            }

            _transArrow = transform.Find("Arrow").transform;
        }

        public void Show(StarItem showStarItem)
        {
            if (showStarItem != null)
            {
                // Of the sprite indices 0 to 4, the four slots get every index except type + 1,
                // and each slot's StarType is set to its index. Example with type 1: the slots
                // show indices 0, 1, 3 and 4.
                var type = (int)showStarItem.ItemType;

                int j = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (i == type)
                    {
                        j = i + 1;
                    }
                    _item[i].SetSprite(ModuleStar.Instance.ListSpriteDefault[j], (E_StarType)j);
                    
                    j++;
                }

                // The panel sits 36 units above the item.
                Vector3 localPos = showStarItem.transform.localPosition + Vector3.up * 36;
                Vector3 arrowPos = _transArrow.localPosition;

                // Example: an item at x 100 puts the panel at 215 and the arrow at 100 - 215 =
                // -115, keeping the arrow over the item.
                if (localPos.x < 215)
                {
                    localPos.x = 215;
                    arrowPos.x = showStarItem.transform.localPosition.x - localPos.x;
                }
                else if (localPos.x > 505)
                {
                    localPos.x = 505;
                    arrowPos.x = showStarItem.transform.localPosition.x - localPos.x;
                }
                else
                {
                    arrowPos.x = 0;
                }

                gameObject.transform.localPosition = localPos;
                _transArrow.localPosition = arrowPos;

                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the star type of the first slot hit, 10 for the reset slot, or -1 when no slot
        /// is hit.
        /// </summary>
        public int IsTouchOnItem(Vector3 position)
        {
            for (int i = 0; i < 5; i++)
            {
                if (_item[i].IsTouchOn(position))
                {
                    if (i == 4)
                    {
                        return 10;
                    }

                    return (int)_item[i].StarType;
                }
            }

            return -1;
        }
    }
}
