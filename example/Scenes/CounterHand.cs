// The host's part: the player's hand on the mouse. Unity sends a collider's mouse messages
// (OnMouseOver, OnMouseDown, OnMouseDrag, OnMouseUp) in the frame the pointer acts, after input is
// read and before the scripts' Update; the hand does the same with the messages it is given, and
// delivers the trigger messages of bodies the host lets overlap.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace Example
{
    public class CounterHand : MonoBehaviour
    {
        static CounterHand s_Hand;
        readonly Queue<Action> m_Next = new Queue<Action>();

        /// <summary>The hand comes first, so its messages reach the game before any script's Update.</summary>
        public static void Install()
        {
            var go = new GameObject("Hand");
            DontDestroyOnLoad(go);
            s_Hand = go.AddComponent<CounterHand>();
        }

        /// <summary>Runs this during the next frame, before the scripts' Update.</summary>
        public static void Next(Action action) => s_Hand.m_Next.Enqueue(action);

        void Update()
        {
            while (m_Next.Count > 0) m_Next.Dequeue()();
        }

        static void Send(Component thing, string message)
        {
            if (thing != null) thing.gameObject.SendMessage(message);
        }

        static void Point(Vector3 world) => HostInput.MousePosition = Camera.main.WorldToScreenPoint(world);

        /// <summary>A click on a world object: left (0) presses and releases it, right (1) is seen by OnMouseOver.</summary>
        public static void Click(Component thing, int button = 0)
        {
            Point(thing.transform.position);
            HostInput.MouseButton(button, true);
            Next(() => { Send(thing, "OnMouseOver"); if (button == 0) Send(thing, "OnMouseDown"); });
            Engine.Frame();
            HostInput.MouseButton(button, false);
            Next(() => { if (button == 0) Send(thing, "OnMouseUp"); });
            Engine.Frame();
        }

        /// <summary>Presses the mouse on a world object, drags it to a world point over a few frames and lets go.</summary>
        public static void Drag(Component thing, Vector3 to, bool release = true)
        {
            Point(thing.transform.position);
            HostInput.MouseButton(0, true);
            Next(() => { Send(thing, "OnMouseDown"); Send(thing, "OnMouseDrag"); });
            Engine.Frame();
            Point(to);
            for (int i = 0; i < 8; i++)
            {
                Next(() => Send(thing, "OnMouseDrag"));
                Engine.Frame();
            }
            if (release) Drop(thing);
        }

        /// <summary>Lets go of what the mouse holds.</summary>
        public static void Drop(Component thing)
        {
            HostInput.MouseButton(0, false);
            Next(() => Send(thing, "OnMouseUp"));
            Engine.Frame();
        }

        /// <summary>The physics' trigger messages of two bodies that now overlap, sent to both.</summary>
        public static void Touch(Component a, Component b)
        {
            a.gameObject.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
            if (a != null && b != null) b.gameObject.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
        }

        /// <summary>The physics' trigger messages of two bodies that no longer overlap.</summary>
        public static void Part(Component a, Component b)
        {
            a.gameObject.SendMessage("OnTriggerExit2D", b.GetComponent<Collider2D>());
            b.gameObject.SendMessage("OnTriggerExit2D", a.GetComponent<Collider2D>());
        }
    }
}
