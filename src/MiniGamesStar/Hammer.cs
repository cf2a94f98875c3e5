/*
 * Puts the hammer marker on a chosen star and mirrors it horizontally for the right half of the
 * board; null hides it.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace MiniGamesStar
{
    public class Hammer : MonoBehaviour
    {
        public void Show(StarItem showStarItem)
        {
            if (showStarItem != null)
            {
                gameObject.transform.localPosition = showStarItem.transform.localPosition;
                // The column is Point / 10000, so 70003 gives column 7, which is above 4 and flips
                // scale.x to -1; columns 0–4 keep 1.
                int pointX = showStarItem.Point / 10000;
                var scale = gameObject.transform.localScale;
                if (pointX <= 4)
                {
                    scale.x = 1;
                }
                else
                {
                    scale.x = -1;
                }
                gameObject.transform.localScale = scale;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
