// The host's part of a player's hand: pointer and drag events sent to every handler on
// the object under the pointer, as the EventSystem sends them, with exceptions logged as Unity logs
// them; and trigger contacts reported to both objects, as Unity's 2D physics reports them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace Example
{
    public static class Hand
    {
        public static PointerEventData Pointer(bool right = false) => new PointerEventData(EventSystem.current)
        {
            button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left,
            position = Input.mousePosition,
        };

        /// <summary>Calls one event on every active and enabled handler of that kind on the object.</summary>
        public static void Send<T>(GameObject target, Action<T> call)
        {
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Moves the mouse over a world point.</summary>
        public static void Aim(Vector3 world) => HostInput.MousePosition = Camera.main.WorldToScreenPoint(world);

        /// <summary>A click: pointer down, up and click on the object.</summary>
        public static void Click(GameObject target, bool right = false)
        {
            Aim(target.transform.position);
            PointerEventData p = Pointer(right);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(p));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(p));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(p));
        }

        public static void Click(Component target, bool right = false) => Click(target.gameObject, right);

        /// <summary>
        /// Presses on the object, drags to a world point over a few frames, calls held (the
        /// contacts made while carried) and lets go. Frames run after the release. As in Unity,
        /// the first OnDrag comes in the frame of OnBeginDrag.
        /// </summary>
        public static void Drag(GameObject target, Vector3 to, Action held = null, int framesAfter = 1)
        {
            Aim(target.transform.position);
            PointerEventData p = Pointer();
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(p));
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(p));
            Send<IDragHandler>(target, h => h.OnDrag(p));
            Engine.Frame();
            Aim(to);
            p.position = Input.mousePosition;
            Send<IDragHandler>(target, h => h.OnDrag(p));
            Engine.Frames(2);
            held?.Invoke();
            Send<IEndDragHandler>(target, h => h.OnEndDrag(p));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(p));
            Engine.Frames(framesAfter);
        }

        public static void Drag(Component target, Vector3 to, Action held = null, int framesAfter = 1) => Drag(target.gameObject, to, held, framesAfter);

        /// <summary>Reports a trigger contact ("Enter", "Stay" or "Exit") between two colliders to both objects.</summary>
        public static void Touch(Component a, Component b, string phase = "Stay")
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            a.gameObject.SendMessage("OnTrigger" + phase + "2D", cb);
            b.gameObject.SendMessage("OnTrigger" + phase + "2D", ca);
        }

        /// <summary>A contact that begins and lasts a physics step.</summary>
        public static void Meet(Component a, Component b)
        {
            Touch(a, b, "Enter");
            Touch(a, b, "Stay");
        }
    }
}
