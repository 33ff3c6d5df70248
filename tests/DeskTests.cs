using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>A run at the packing desk, and a box packed for a rule case.</summary>
    public abstract class DeskTest : GameTest
    {
        protected GameScene S;

        protected void NewRun(int difficulty = 1, bool tutorial = false) => S = GameScene.StartNewRun(difficulty, tutorial);

        /// <summary>
        /// A new box, filled if asked, with items laid on the table (wrapped if asked) moved in, the
        /// flaps closed and taped, and labels stamped.
        /// </summary>
        protected BoxController Packed(int[] items, int[] labels = null, bool fill = false, bool wrap = false)
        {
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            if (fill) Packer.StampOn(box, S.Foam, box);
            for (int i = 0; i < items.Length; i++)
            {
                GeneralItemController item = Packer.ItemOnTable(S, items[i], Packer.Table);
                if (wrap) Packer.Wrap(S, item);
                Packer.MoveItem(item, box, box.transform.position + new Vector3(i % 3 - 1, i / 3 - 1, 0));
            }
            Packer.CloseLids(box);
            Packer.Tape(S, box);
            foreach (int label in labels ?? new int[0]) Packer.StampOn(box, S.Stickers[label]);
            return box;
        }

        /// <summary>The first order of the batch made to hold these items at this value.</summary>
        protected void OrderIs(int value, params int[] items)
        {
            S.Orders.order1.Clear();
            S.Orders.order1.AddRange(items);
            S.Orders.valueOfOrders[0] = value;
        }

        /// <summary>Prints the day's orders and ships a box packed with these items and labels to the first address.</summary>
        protected BoxController ShipFirstOrder(int[] items, int[] labels = null, bool fill = false, bool wrap = false)
        {
            BoxController box = Packed(items, labels, fill, wrap);
            Packer.Address(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);
            return box;
        }
    }

    public class DeskTests : DeskTest
    {
        // ---- P1 print the orders ----------------------------------------------------------------

        [Fact]
        public void P1_PrinterButtonPrintsTheOrdersAndSendsTheirItemBoxes()
        {
            NewRun(tutorial: true);
            Hand.Click(S.PrinterButton);
            Engine.Seconds(1.2f);

            OrderPage page = Object.FindObjectsOfType<OrderPage>().Single();
            Assert.Equal("100", page.orderIndex.text);
            Assert.Equal("-Item 166\n-Item 170\n-Item 51\n-Item 58\n", page.orderText.text);
            BoxController itemBox = S.Belt.boxes.Single().GetComponent<BoxController>();
            Assert.Equal(new[] { 51, 58, 166, 170 }, itemBox.itemsInside.Select(i => i.ItemId).OrderBy(i => i));
            Assert.True(itemBox.itemsInside.All(i => !i.gameObject.activeSelf));
            Assert.Equal("0/1", S.Run.ordersText.text);
            Assert.Empty(Engine.Errors);
        }

        // ---- P7 ship a box ----------------------------------------------------------------------

        [Fact]
        public void P7_ShippingAMatchingBoxPaysAndSendsItToTheTruck()
        {
            NewRun();
            Packer.Print(S);
            Engine.Seconds(3f);
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            foreach (BoxController itemBox in S.Belt.boxes.Select(b => b.GetComponent<BoxController>()).ToList())
            {
                Packer.TakeItemBox(S, Packer.Table);
                Packer.MoveAll(itemBox, box);
            }
            int value = S.Orders.valueOfOrders[0];
            Packer.Seal(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);

            Assert.Equal(value, S.Run.currentMoney);
            Assert.Equal("$" + value.ToString("N0"), S.Run.moneyText.text);
            Assert.Equal("1/1", S.Run.ordersText.text);
            Assert.True(S.Run.allOrdersDone);
            Packer.RideToEnd(S, box);
            Assert.Contains(box.gameObject, S.Truck.boxesReadyToGo);
            Assert.Equal(1, S.Summary.ordersCompleted);
            Assert.Empty(Engine.Errors);
        }
    }
}
