/*
 * Base for stage kinds: it holds the type, the pool index and the borrowed shadow, plus Reset and
 * ChangeMode hooks that subclasses override.
 */
using System;
using UnityEngine;

namespace MiniGamesJump
{
    public class StageBase : MonoBehaviour
    {
        public E_StageType StageType;
        public int Index { get; set; }
        [NonSerialized]
        public Transform TransShadow;
        public virtual void Reset()
        {
        }

        protected bool _hasPlayChangeMode;
        public float ScaleSize = 1;

        public virtual void ChangeMode()
        {
        }
    }
}
