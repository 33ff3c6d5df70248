// The host's part: the counter game's animation clips fire their events. Each frame,
// before the game's own updates, every animator in a state whose clip carries an event has it
// called once the clip has played that long: a truck arriving at its lane, a customer arriving or
// having left, a thief stealing, the curtain done opening. As in Unity, an event that throws is
// logged and play goes on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace Example
{
    public static class CounterAnimations
    {
        /// <summary>Seconds each clip plays before its event; a null state is the object's first (default) clip.</summary>
        public static float Arrive = 1f, Leave = 1f, Truck = 1f, Steal = 3f;

        class Track
        {
            public string State;
            public float Since;
            public readonly HashSet<string> Fired = new HashSet<string>();
        }

        static readonly Dictionary<Animator, Track> s_Tracks = new Dictionary<Animator, Track>();

        public static void Install()
        {
            s_Tracks.Clear();
            Engine.BeforeFrame += Pump;
        }

        static void Pump()
        {
            foreach (Truck truck in Object.FindObjectsOfType<Truck>())
            {
                string state = truck.GetComponent<Animator>().CurrentState;
                if (state == null || !Due(truck, state, Truck, "Arrived")) continue;
                // The clip ends with the truck at its lane's incoming point, where the load is set down.
                Transform point = GameManager.Instance.IncomingPoints[int.Parse(state.Substring(5))].transform;
                truck.transform.position = point.position;
                Messages.Send(truck, "Arrived", null);
            }
            foreach (Human human in Object.FindObjectsOfType<Human>()) Visitor(human);
            foreach (BlackMarketeer visitor in Object.FindObjectsOfType<BlackMarketeer>()) Visitor(visitor);
            foreach (HomelessMan visitor in Object.FindObjectsOfType<HomelessMan>()) Visitor(visitor);
            foreach (Trouble visitor in Object.FindObjectsOfType<Trouble>()) Visitor(visitor);
            foreach (SpeakerHuman visitor in Object.FindObjectsOfType<SpeakerHuman>()) Visitor(visitor);
            foreach (Thief thief in Object.FindObjectsOfType<Thief>())
            {
                // The thief's walk-in clip: arrives, reaches into the till, walks off.
                if (Due(thief, null, Arrive, "Arrived")) Messages.Send(thief, "Arrived", null);
                if (Due(thief, null, Arrive + Steal, "StealMoney")) Messages.Send(thief, "StealMoney", null);
                if (Due(thief, null, Arrive + Steal + Leave, "Leaved") || Due(thief, "Leaving", Leave, "Leaved")) Messages.Send(thief, "Leaved", null);
            }
            foreach (Curtain curtain in Object.FindObjectsOfType<Curtain>())
                if (curtain.CurtainObj.activeInHierarchy && Due(curtain.CurtainObj.GetComponent<Animator>(), "Curtain Open", 1f, "CloseObj"))
                    Messages.Send(curtain, "CloseObj", null);
        }

        static void Visitor(MonoBehaviour visitor)
        {
            if (Due(visitor, null, Arrive, "Arrived")) Messages.Send(visitor, "Arrived", null);
            if (Due(visitor, "Leaving", Leave, "Leaved")) Messages.Send(visitor, "Leaved", null);
        }

        internal static bool Due(Component c, string state, float at, string evt)
        {
            Animator animator = c as Animator ?? c.GetComponent<Animator>();
            if (animator == null || !animator.isActiveAndEnabled) return false;
            if (!s_Tracks.TryGetValue(animator, out Track track) || track.State != animator.CurrentState)
                s_Tracks[animator] = track = new Track { State = animator.CurrentState, Since = Time.time };
            if (track.State != state || Time.time - track.Since < at || track.Fired.Contains(evt)) return false;
            track.Fired.Add(evt);
            return true;
        }
    }
}
