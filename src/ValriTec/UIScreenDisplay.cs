/*
 * Shows or hides a panel by its children, so the panel object itself stays active and
 * GameObject.Find still finds it while hidden.
 */
using UnityEngine;

namespace ValriTec
{
    public class UIScreenDisplay : MonoBehaviour
    {
        public void Show()
        {
            SetShowing(true);
        }

        public void Hide()
        {
            SetShowing(false);
        }

        private void SetShowing(bool isShowing)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(isShowing);
            }
        }
    }
}
