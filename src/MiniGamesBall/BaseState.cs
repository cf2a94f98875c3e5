/*
 * Base for the ball-game states, which sit on one object and are switched by toggling enabled:
 * OnEnable runs Enter and OnDisable runs Exit.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public abstract class BaseState : MonoBehaviour
    {
        protected virtual void Awake()
        {

        }

        public virtual void Enter()
        {
            
        }

        protected void OnEnable()
        {
            Enter();
        }

        void OnDisable()
        {
            Exit();
        }

        public virtual void Exit()
        {
            // A state can end itself by calling Exit directly, because this also disables the
            // component.
            enabled = false;
        }

        protected virtual void Update()
        {

        }

    }
}
