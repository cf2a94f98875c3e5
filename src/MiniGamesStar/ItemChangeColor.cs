/*
 * A sprite that stands for one E_StarType and can be hit-tested: SetSprite sets both the picture
 * and the type, and IsTouchOn checks a world position against a 72×72 box.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace MiniGamesStar
{
    public class ItemChangeColor : MonoBehaviour
    {
        public bool IsResetBtn
        {
            get;
            set;
        }
        public E_StarType StarType
        {
            get;
            private set;
        }
        SpriteRenderer _sprite;
        Rect _rect;
        /// <summary>
        /// Must run before SetSprite or IsTouchOn, which use the cached renderer and rectangle.
        /// </summary>
        public void Init()
        {
            _sprite = GetComponent<SpriteRenderer>();
            _rect = new Rect(0,0,72, 72);
        }
        public void SetSprite(Sprite sprite, E_StarType starType)
        {
            _sprite.sprite = sprite;
            StarType = starType;
        }

        public bool IsTouchOn(Vector3 position)
        {
            // Centres the box on the current world position, e.g. a transform at (100, 200) tests
            // x 64–136 and y 164–236; only the touch's x and y count.
            _rect.x = transform.position.x - 36;
            _rect.y = transform.position.y - 36;
            return _rect.Contains(position);
        }


    }
}
