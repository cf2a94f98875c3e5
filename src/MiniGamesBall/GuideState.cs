/*
 * While active this state shows the Guide object at the origin. Holding any key or mouse button
 * hands control to the input state, and the guide is hidden on exit.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class GuideState : BaseState
    {
        GameObject guide;
        private InputState inputState;

        protected override void Awake()
        {
            // GameObject.Find only returns active objects; if Guide is inactive here, guide stays
            // null and the null checks skip it.
            guide = GameObject.Find("Guide");
            inputState = GetComponent<InputState>();
        }

        public override void Enter()
        {
            if (guide != null)
            {
                guide.transform.position = Vector3.zero;
                guide.SetActive(true);
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (guide != null)
            {
                guide.SetActive(false);
            }
        }

        protected override void Update()
        {
            if (Input.anyKey)
            {
                inputState.enabled = true;
                enabled = false;
            }
        }
    }
}
