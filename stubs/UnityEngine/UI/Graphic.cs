// Stand-in for UnityEngine.UI's Graphic and Text: colour and text holders, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        // Enabled graphics, for EventSystem.IsPointerOverGameObject.
        internal static readonly List<Graphic> Active = new List<Graphic>();

        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        private void OnEnable()
        {
            Active.RemoveAll(g => g == null);
            Active.Add(this);
        }

        private void OnDisable()
        {
            Active.Remove(this);
        }

        // The RectTransform's rect placed at its world position and scale (screen pixels on an overlay canvas).
        internal Rect ScreenRect()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (rectTransform == null)
            {
                return new Rect(0f, 0f, 0f, 0f);
            }
            Rect local = rectTransform.rect;
            Vector3 scale = rectTransform.lossyScale;
            Vector3 position = rectTransform.position;
            return new Rect(position.x + local.x * scale.x, position.y + local.y * scale.y,
                local.width * scale.x, local.height * scale.y);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
