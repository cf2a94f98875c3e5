/*
 * Gives tower blocks access to their size and scale. Size comes from the world-space bounds of the
 * first Renderer on the block or its children. It is captured once at Awake as the original size
 * and read fresh for width and height. Scale is the localScale of the block or of its first child.
 */
using UnityEngine;
using MiniGames.Tower;

namespace MiniGames.Tower
{
    public class BlockProperties : MonoBehaviour
    {
        private Vector3 originalSize;   // the original size stored in the beginning

        public void Awake()
        {
            // Bounds are in world space, so later setScale calls never change originalSize.
            originalSize = GetComponentInChildren<Renderer>().bounds.size;
        }

        //get the original size
        public Vector3 getOriginalSize()
        {
            return originalSize;
        }

        // get the width
        public float getWidth()
        {
            // Measured live, so for an unrotated block 2 units wide, setScale(new Vector3(0.5f, 1,
            // 1)) makes this return 1.
            return GetComponentInChildren<Renderer>().bounds.size.x;
        }

        //get the height
        public float getHeight()
        {
            return GetComponentInChildren<Renderer>().bounds.size.y;
        }

        // get the scale
        public Vector3 getScale()
        {
            return gameObject.transform.localScale;
        }

        // set the scale
        public void setScale(Vector3 scale)
        {
            gameObject.transform.localScale = scale;
        }

        //get the scale of the first child item
        public Vector3 getChildScale()
        {
            // GetChild(0) throws if the block has no children.
            return gameObject.transform.GetChild(0).gameObject.transform.localScale;
        }
    }

}
