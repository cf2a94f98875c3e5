/*
 * The number on an opened cell: shows points, the count of mines around it, on its TextMesh.
 */
using UnityEngine;

namespace MiniGamesMine
{
    public class TextBehavior : MonoBehaviour
    {
        public int points;

        void Update()
        {
            GetComponent<TextMesh>().text = points.ToString();
        }
    }
}
