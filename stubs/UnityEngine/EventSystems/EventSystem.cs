// Stand-in for UnityEngine.EventSystems: EventSystem.current, pointer event data and the handler interfaces.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>The enabled EventSystem component that came first is current.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
        }

        private void OnEnable()
        {
            _systems.Add(this);
        }

        private void OnDisable()
        {
            _systems.Remove(this);
        }

        /// <summary>
        /// True when the pointer (a touch's fingerId, or -1 for the mouse) is over an active
        /// Graphic that takes raycasts, its RectTransform read in screen pixels.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 point;
            if (!TryGetPointer(pointerId, out point))
            {
                return false;
            }
            // This tests the current pointer position directly against each Graphic's rectangle,
            // with no raycasters, canvas order, masks or blocking objects. Unity's version answers
            // from the pointer data the input module last processed for that id.
            foreach (Graphic graphic in Graphic.Active)
            {
                if (graphic != null && graphic.isActiveAndEnabled && graphic.raycastTarget
                    && graphic.ScreenRect().Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        private static bool TryGetPointer(int pointerId, out Vector2 point)
        {
            point = Vector2.zero;
            if (pointerId < 0)
            {
                point = Input.mousePosition;
                return true;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == pointerId)
                {
                    point = touch.position;
                    return true;
                }
            }
            return false;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Movement since the last event, in pixels.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
