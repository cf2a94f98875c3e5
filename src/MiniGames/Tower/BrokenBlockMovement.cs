/*
 * Makes a broken-off block piece fall forever. A coroutine started in Start moves it down every
 * frame, and nothing here ever stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames.Tower
{
    public class BrokenBlockMovement : MonoBehaviour
    {
        public float speed = 2.0f;

        void Start()
        {
            StartCoroutine(move());
        }

        IEnumerator move()
        {
            // loop
            while (true)
            {
                // Scaling by deltaTime keeps the fall frame-rate independent: at speed 2 and 60
                // fps each step is about 0.033 units.
                float delta = Time.deltaTime * speed;

                // move down
                transform.Translate(Vector3.down * delta);

                // Translate defaults to Space.Self, so a rotated piece falls along its own down
                // axis.
                yield return null;
            }
        }
    }

}
