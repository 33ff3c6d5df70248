// The host's part: a player's steps at the packing desk of a built GameScene, each made of the
// hand's pointer events and the contacts the carried object makes on its way (Hand).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace Example
{
    public static class Packer
    {
        public static readonly Vector3 Table = new Vector3(-4, -2, 0), Packing = new Vector3(4, -2, 0), OnBelt = new Vector3(0, 8, 0);

        /// <summary>
        /// Presses the printer button, and again for each further page of the batch, until every
        /// page is out and the first item box is filled.
        /// </summary>
        public static void Print(GameScene s)
        {
            Hand.Click(s.PrinterButton);
            Engine.Seconds(1.2f);
            for (int i = 0; i < 4 && s.Printer.canPrint; i++)
            {
                Hand.Click(s.PrinterButton);
                Engine.Seconds(0.9f);
            }
        }

        /// <summary>An order item lying on the table, as if taken out of an item box.</summary>
        public static GeneralItemController ItemOnTable(GameScene s, int id, Vector3 at)
        {
            GameObject item = Object.Instantiate(s.Items.allItemsObjs[id], at, Quaternion.identity);
            item.transform.SetParent(s.Desk.transform);
            Engine.Frame();
            return item.GetComponent<GeneralItemController>();
        }

        /// <summary>Lifts the first item box off the belt onto the table and opens a flap.</summary>
        public static BoxController TakeItemBox(GameScene s, Vector3 at)
        {
            BoxController box = s.Belt.boxes.Select(b => b.GetComponent<BoxController>()).First(b => b.isItemBox);
            Hand.Drag(box, at, () => Hand.Touch(box, s.Belt, "Exit"));
            Hand.Click(box.lids[0]);
            Engine.Seconds(0.2f);
            return box;
        }

        /// <summary>Drags a new box off a pile; null when none came.</summary>
        public static BoxController TakeBox(GameScene s, Vector3 at, int pile = 0)
        {
            int before = s.BoxGivers.CurrentBoxList.Count;
            Hand.Drag(s.BoxGivers.allBoxes[pile], at);
            Engine.Seconds(0.3f);
            return s.BoxGivers.CurrentBoxList.Count > before ? s.BoxGivers.CurrentBoxList.Last().GetComponent<BoxController>() : null;
        }

        /// <summary>Carries an item out of the box it is in, into another box (or onto the table when into is null).</summary>
        public static void MoveItem(GeneralItemController item, BoxController into, Vector3 at)
        {
            BoxInsidesController from = item.transform.parent != null ? item.transform.parent.GetComponent<BoxInsidesController>() : null;
            Hand.Drag(item, at, () =>
            {
                if (from != null) Hand.Touch(item, from, "Exit");
            }, 0);
            if (into != null) Hand.Touch(item, into.insidesCollider);
            Engine.Seconds(0.2f);
        }

        /// <summary>Moves every item of one box into another, each to its own spot, far enough from
        /// the sides for a tilted item to lie fully inside.</summary>
        public static void MoveAll(BoxController from, BoxController into)
        {
            var items = from.itemsInside.ToList();
            for (int i = 0; i < items.Count; i++)
                MoveItem(items[i], into, into.transform.position + new Vector3(i % 3 - 1, i / 3 % 3 - 1, 0));
        }

        /// <summary>
        /// Rolls the bubble wrap across an item in three steps, which covers it, or holds it still
        /// over the item when step is 0. After each move and each contact with the item, the wrap
        /// area touches the pieces laid under it and leaves those it has moved off, as physics
        /// reports them.
        /// </summary>
        public static void Wrap(GameScene s, GeneralItemController item, float step = 1.2f)
        {
            Collider2D area = s.BubbleWrap.wrapCollider.GetComponent<Collider2D>();
            var under = new HashSet<Collider2D>();
            void Contacts()
            {
                foreach (Collider2D piece in item.GetComponentsInChildren<Collider2D>().Where(c => c.CompareTag("BubbleWrapMask")))
                {
                    if (area.IsTouching(piece))
                    {
                        under.Add(piece);
                        Hand.Touch(area, piece);
                    }
                    else if (under.Remove(piece)) Hand.Touch(area, piece, "Exit");
                }
            }
            Vector3 start = item.transform.position - new Vector3(step, 0, 0);
            Hand.Drag(s.BubbleWrap, start, () =>
            {
                Hand.Touch(s.BubbleWrap, item, "Enter");
                for (int i = 0; i < 3; i++)
                {
                    Hand.Aim(start + new Vector3(step * i, 0, 0));
                    Hand.Send<IDragHandler>(s.BubbleWrap.gameObject, h => h.OnDrag(Hand.Pointer()));
                    Engine.Frame();
                    Contacts();
                    Hand.Touch(s.BubbleWrap, item);
                    Contacts();
                }
            });
        }

        /// <summary>Clicks the flaps shut, the two first ones first.</summary>
        public static void CloseLids(BoxController box)
        {
            foreach (BoxLidController lid in box.lids)
            {
                Hand.Click(lid);
                Engine.Frame();
            }
        }

        /// <summary>Carries the tape machine over the box from one tape point to the other, and off it unless told not to.</summary>
        public static void Tape(GameScene s, BoxController box, bool carryOff = true)
        {
            DuctTapeMachine machine = s.TapeMachine;
            Hand.Drag(machine.transform.parent.gameObject, box.transform.position, () =>
            {
                Hand.Meet(machine, box);
                Hand.Meet(machine, box.tapePoints[0].GetComponent<BoxTapePoints>());
                Engine.Frame();
                Hand.Meet(machine, box.tapePoints[1].GetComponent<BoxTapePoints>());
            });
            if (carryOff) Hand.Touch(machine, box, "Exit");
        }

        /// <summary>Drags a stamp (or filling) out of its box and onto the box's first flap.</summary>
        public static Stamp StampOn(BoxController box, StickersAndFillings from, Component target = null)
        {
            Stamp stamp = null;
            Hand.Drag(from, box.transform.position, () =>
            {
                stamp = from.stampAtHand;
                if (stamp != null) Hand.Meet(stamp, target ?? box.lids[0]);
            });
            return stamp;
        }

        /// <summary>Taps keys: digits, '\n' for Enter and '\b' for Backspace.</summary>
        public static void Type(string keys)
        {
            foreach (char c in keys)
            {
                HostInput.Tap(c == '\n' ? KeyCode.Return : c == '\b' ? KeyCode.Backspace : KeyCode.Alpha0 + (c - '0'));
                Engine.Frames(2);
            }
        }

        /// <summary>Stamps an address on a sealed box and types it on the keys.</summary>
        public static Stamp Address(GameScene s, BoxController box, int address)
        {
            Stamp stamp = StampOn(box, s.Stickers[0]);
            Type(address + "\n");
            return stamp;
        }

        /// <summary>Closes, tapes and addresses a box.</summary>
        public static void Seal(GameScene s, BoxController box, int address)
        {
            CloseLids(box);
            Tape(s, box);
            Address(s, box, address);
        }

        /// <summary>Carries a box onto the belt.</summary>
        public static void Ship(GameScene s, BoxController box)
        {
            Hand.Drag(box, OnBelt, null, 0);
            Hand.Touch(box, s.Belt);
            Engine.Frame();
        }

        /// <summary>Lets the belt carry a box to its end, where the end's trigger meets it.</summary>
        public static void RideToEnd(GameScene s, BoxController box)
        {
            for (int i = 0; i < 600 && box.transform.position != s.Belt.pos3.position; i++) Engine.Frame();
            Hand.Touch(box, s.BeltEnd, "Enter");
            Engine.Frame();
        }
    }
}
