using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        MOUSE_DOWN,
        MOUSE_CLICK
    }

    /// <summary>
    /// Reports the mouse on this object's collider: MOUSE_DOWN when pressed over it, MOUSE_CLICK when
    /// released over it.
    /// </summary>
    public class MouseEventSystem : MonoBehaviour
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        void OnMouseDown()
        {
            MouseEvent?.Invoke(gameObject, MouseEventType.MOUSE_DOWN);
        }

        void OnMouseUpAsButton()
        {
            MouseEvent?.Invoke(gameObject, MouseEventType.MOUSE_CLICK);
        }
    }

    /// <summary>
    /// The same as MouseEventSystem, handing the object's ObjectSequence.
    /// </summary>
    public class SequenceMouseEvent : MonoBehaviour
    {
        public event UnityAction<ObjectSequence, MouseEventType> MouseEvent;

        void OnMouseDown()
        {
            MouseEvent?.Invoke(GetComponent<ObjectSequence>(), MouseEventType.MOUSE_DOWN);
        }

        void OnMouseUpAsButton()
        {
            MouseEvent?.Invoke(GetComponent<ObjectSequence>(), MouseEventType.MOUSE_CLICK);
        }
    }
}
