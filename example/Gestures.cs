// The host's part: a player's pointer gestures, delivered as the EventSystem would deliver them,
// with real PointerEventData and the legacy mouse position the handlers read.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace Example
{
    public static class Gestures
    {
        static PointerEventData At(Vector2 screen, PointerEventData.InputButton button = PointerEventData.InputButton.Left) =>
            new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, button = button };

        static Vector2 ScreenOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        /// <summary>A click on an IPointerClickHandler (left button unless given).</summary>
        public static void Click(IPointerClickHandler target, PointerEventData.InputButton button = PointerEventData.InputButton.Left) =>
            target.OnPointerClick(At(HostInput.MousePosition, button));

        /// <summary>A press and release on the same spot of an IPointerDown/UpHandler (a map building).</summary>
        public static void Tap<T>(T target) where T : IPointerDownHandler, IPointerUpHandler
        {
            PointerEventData data = At(HostInput.MousePosition);
            target.OnPointerDown(data);
            target.OnPointerUp(data);
        }

        /// <summary>
        /// Grabs a draggable at its own position, moves the pointer to a world point over the given
        /// frames and lets go unless told to keep holding it.
        /// </summary>
        public static void Drag<T>(T target, Vector3 world, int frames = 10, bool release = true)
            where T : Component, IBeginDragHandler, IDragHandler, IEndDragHandler
        {
            HostInput.MousePosition = ScreenOf(target.transform.position);
            PointerEventData data = At(HostInput.MousePosition);
            target.OnBeginDrag(data);
            target.OnDrag(data);
            HostInput.MousePosition = ScreenOf(world);
            data.position = HostInput.MousePosition;
            target.OnDrag(data);
            Engine.Frames(frames);
            if (release) target.OnEndDrag(data);
        }

        public static void Release<T>(T target) where T : IEndDragHandler => target.OnEndDrag(At(HostInput.MousePosition));
    }
}
