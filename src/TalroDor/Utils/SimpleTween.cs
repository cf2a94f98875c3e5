/*
 * Moves a transform from a start point to an end point over a set time by running a coroutine on a
 * MonoBehaviour of the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Utils {
    public static class SimpleTween {
        public static void DOMove(this Transform transform, Vector3 startPosition, Vector3 endposition, float time = 1, float delay = 0) {
            // The object must carry some MonoBehaviour to host the coroutine.
            MonoBehaviour behaviour = transform.GetComponent<MonoBehaviour>();
            behaviour.StartCoroutine(DOMoveCoroutine(transform, startPosition, endposition, time, delay));
        }

        public static IEnumerator DOMoveCoroutine(Transform transform, Vector3 startPosition, Vector3 endPosition, float time = 1, float delay = 1) {
            yield return new WaitForSeconds(delay);
            transform.position = startPosition;
            float count = 0;
            while (count < time) {
                count += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, endPosition, count / time);
                yield return null;
            }
            // With a time of zero or less the loop never runs, so this line alone places the
            // object at the end.
            transform.position = endPosition;
        }
    }
}
