/*
 * Gives a shape a short wobble: a hit pushes it force units away from whatever hit it, and Update
 * springs it back to the stored origin.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class Spring : MonoBehaviour
    {
        public float k = 1.2f;
        public float fric = 0.26f;
        // 力度  
        public float force = 0.08f;
        // 位置缓冲时候的记录变量    
        private Vector3 mVelocity;
        // 原始位置  
        public Vector3 mOriginPosition;
        // 是否是受力  
        public bool canSpring = false;

        private void Start()
        {
            RestPosition();
        }

        public void RestPosition()
        {
            // Also called by shapes after their row moves, so the new spot becomes the rest point.
            mOriginPosition = transform.position;
        }

        void Update()
        {
            if (canSpring)
            {
                // Each frame the offset from origin is flipped and scaled by k times (1 - fric),
                // about -0.89 by default, so a 0.08 push settles in about five frames before the
                // snap below.
                mVelocity = (mOriginPosition - transform.position) * k + mOriginPosition;
                mVelocity = Vector3.Lerp(mVelocity, mOriginPosition, fric);
                transform.position = mVelocity;

                //当位置相当的近的时候，就直接等于原先的位置。阀值可以调节  
                if ((mOriginPosition - transform.position).sqrMagnitude <= 0.002f)
                {
                    transform.position = mOriginPosition;
                    canSpring = false;
                }
            }
        }

        /// <summary>  
        /// 碰撞的时候将图片往照成碰撞的物体相反的方向移动  
        /// </summary>  
        private void OnCollisionEnter2D(Collision2D other)
        {
            //得到碰撞的物体和碰撞物体的坐标，然后计算出朝向  
            canSpring = true;
            transform.position -= (other.transform.position - transform.position).normalized * force;
        }
    }
}
