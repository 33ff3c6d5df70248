/*
 * Pins the rules of the packing desk using a scripted packer. Runs start with NewRun or LabelsRun,
 * boxes are built with Packed or single Packer steps, and orders are set with OrderIs and shipped
 * with ShipFirstOrder. Private fields are read and written through Host.Get and Host.Set. Every
 * test ends by checking that Engine.Errors stayed empty, so a rule that holds but logs an error
 * still fails.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The rules the desk jobs rest on.</summary>
    public class DeskRuleTests : DeskTest
    {
        // ---- supplies come from stock, then money, free with a coffee bonus ----------------------

        [Theory]
        [InlineData("box", 5, -1, 4, 0)]
        [InlineData("box", 0, -1, 0, 10)]
        [InlineData("box", 0, 3, 0, 0)]
        [InlineData("label", 2, -1, 1, 0)]
        [InlineData("label", 0, -1, 0, 5)]
        [InlineData("label", 0, 4, 0, 0)]
        [InlineData("tape", 0, -1, 0, 5)]
        [InlineData("tape", 0, 5, 0, 0)]
        [InlineData("filling", 0, -1, 0, 5)]
        [InlineData("filling", 0, 5, 0, 0)]
        [InlineData("wrap", 1, -1, 0, 0)]
        [InlineData("wrap", 0, -1, 0, 5)]
        [InlineData("wrap", 0, 5, 0, 0)]
        public void SuppliesComeFromStockThenCostMoneyUnlessACoffeeMakesThemFree(string supply, int stock, int coffee, int stockAfter, int cost)
        {
            // Columns give the stock set on the holder, the coffee bonus index switched on (-1 for
            // none), the stock expected after, and the cost. A box from stock 5 leaves 4 at no
            // cost, from empty stock costs 10, and with bonus 3 costs nothing.
            NewRun();
            // Except in the box case, a box is taken first and its lids closed and taped as the
            // supply needs, all before the supply's stock is set, so those earlier uses are not
            // counted.
            BoxController box = supply == "box" ? null : Packer.TakeBox(S, Packer.Packing);
            if (supply == "label" || supply == "tape") Packer.CloseLids(box);
            if (supply == "label") Packer.Tape(S, box);
            Component holder = supply == "box" ? S.BoxGivers.allBoxes[0] : supply == "label" ? S.Stickers[1]
                : supply == "tape" ? S.TapeMachine : supply == "filling" ? S.Foam : (Component)S.BubbleWrap;
            // remainingAmount is written by reflection and read back the same way after the single
            // use.
            Host.Set(holder, "remainingAmount", stock);
            if (coffee >= 0) S.Coffee.bonusControls[coffee] = true;

            if (supply == "box") box = Packer.TakeBox(S, Packer.Packing);
            else if (supply == "label") Packer.StampOn(box, S.Stickers[1]);
            else if (supply == "tape") Packer.Tape(S, box);
            else if (supply == "filling") Packer.StampOn(box, S.Foam, box);
            else Packer.Wrap(S, Packer.ItemOnTable(S, 1, Packer.Table));

            Assert.NotNull(box);
            Assert.Equal(stockAfter, (int)Host.Get(holder, "remainingAmount"));
            // Any cost shows both as money below zero and as expenses.
            Assert.Equal(-cost, S.Run.currentMoney);
            Assert.Equal(cost, S.Summary.expenses);
            Assert.Empty(Engine.Errors);
        }

        // ---- the knife peels labels ------------------------------------------------------------------

        [Theory]
        [InlineData(1, "hasBreakableStamp")]
        [InlineData(2, "hasFlammableStamp")]
        [InlineData(3, "hasRadioactiveStamp")]
        [InlineData(4, "hasChemicalStamp")]
        [InlineData(5, "hasHeavyStamp")]
        [InlineData(6, "hasWetStamp")]
        public void TheKnifePeelsALabelAndClearsOnlyItsHazardFlag(int label, string flag)
        {
            LabelsRun();
            // All six hazard labels go on one box, so every flag starts true. The knife is dragged
            // by its parent and made to meet the one chosen label, which must be destroyed and
            // clear only its own flag.
            BoxController box = Packed(new[] { 0 }, new[] { 1, 2, 3, 4, 5, 6 });
            string[] flags = { "hasBreakableStamp", "hasFlammableStamp", "hasRadioactiveStamp", "hasChemicalStamp", "hasHeavyStamp", "hasWetStamp" };
            Assert.All(flags, f => Assert.True((bool)Host.Get(box, f)));
            // Labels are picked from stickersApplied by stampId, skipping applied objects without
            // a Stamp.
            Stamp stamp = box.stickersApplied.Select(g => g.GetComponent<Stamp>()).First(st => st != null && st.stampId == label);

            Hand.Drag(S.Knife.transform.parent.gameObject, box.transform.position, () => Hand.Meet(S.Knife, stamp));
            Assert.All(flags, f => Assert.Equal(f != flag, (bool)Host.Get(box, f)));
            Assert.True(stamp == null);
            Assert.Empty(Engine.Errors);
        }

        // ---- address keys -------------------------------------------------------------------------

        [Fact]
        public void AddressKeysWaitUntilTheStampIsOnABox()
        {
            NewRun();
            Packer.Print(S);
            BoxController box = Packed(new[] { 0 });
            Stamp stamp = null;
            // A backspace and a newline typed while the stamp is still in hand must log no error.
            // Once the stamp meets the first lid, typing the first order's address and a newline
            // binds the box to order 0.
            Hand.Drag(S.Stickers[0], box.transform.position, () =>
            {
                stamp = S.Stickers[0].stampAtHand;
                Packer.Type("\b\n");
                Assert.Empty(Engine.Errors);
                Hand.Meet(stamp, box.lids[0]);
            });
            Packer.Type(S.Orders.orderAdress[0] + "\n");
            Assert.Equal(0, box.orderIndex);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CancellingTheAddressGivesTheStampBackUnlessItWasFree(bool coffee)
        {
            NewRun();
            BoxController box = Packed(new[] { 0 });
            // Stamping takes one of ten address stamps unless coffee bonus 4 is on, and locks the
            // box. A backspace destroys the stamp, unlocks the box and leaves the stock at 10
            // either way, so a free stamp is not added back.
            S.Coffee.bonusControls[4] = coffee;
            Stamp stamp = Packer.StampOn(box, S.Stickers[0]);
            Assert.Equal(coffee ? 10 : 9, S.Stickers[0].remainingAmount);
            Assert.False(box.GetComponent<ObjectMovement>().canMove);
            Packer.Type("\b");

            Assert.True(stamp == null);
            Assert.Equal(10, S.Stickers[0].remainingAmount);
            Assert.True(box.GetComponent<ObjectMovement>().canMove);
            Assert.Empty(Engine.Errors);
        }

        // ---- order matching, pay, penalties, the fail cut, refunds -------------------------------

        [Theory]
        [InlineData(new[] { 0, 0 }, new[] { 0, 0 }, true)]
        [InlineData(new[] { 0, 0 }, new[] { 0 }, false)]
        [InlineData(new[] { 0 }, new[] { 0, 0 }, false)]
        [InlineData(new[] { 0, 51 }, new[] { 51, 0 }, true)]
        [InlineData(new[] { 0, 51 }, new[] { 0, 58 }, false)]
        public void AnOrderPassesOnlyWithExactlyItsItems(int[] order, int[] packed, bool passes)
        {
            // Items must match in kind and count but not in order: {0, 51} passes as {51, 0},
            // while {0, 0} fails as {0} and the reverse also fails. A pass leaves status 0 and
            // pays 100; a failure leaves status 2 and costs 30.
            NewRun();
            Packer.Print(S);
            OrderIs(100, order);
            ShipFirstOrder(packed);

            Assert.Equal(passes ? 0 : 2, S.Orders.orderStatus[0]);
            Assert.Equal(passes ? 1 : 0, S.Summary.ordersCompleted);
            Assert.Equal(passes ? 100 : -30, S.Run.currentMoney);
            Assert.Empty(Engine.Errors);
        }
    
        [Theory]
        [InlineData(0, "", 150)]
        [InlineData(1, "", 100)]
        [InlineData(1, "express", 200)]
        [InlineData(1, "express 16", 300)]
        [InlineData(1, "special", 200)]
        [InlineData(1, "special 22", 300)]
        [InlineData(1, "gift", 100)]
        [InlineData(1, "gift 23", 200)]
        [InlineData(1, "timesup", 50)]
        [InlineData(1, "18", 120)]
        [InlineData(1, "express timesup 18", 120)]
        [InlineData(1, "coffee", 200)]
        public void PayIsTheOrderValueTimesItsMultipliers(int difficulty, string kind, int pay)
        {
            // Each word switches on one multiplier. Express gives a countdown with 60 seconds
            // left, special and gift flag the page, timesup sets the run's TimesUp, coffee turns
            // on bonus 1, and a number unlocks that Packing entry. On difficulty 0 an order worth
            // 100 pays 150; express alone pays 200, express with unlock 16 pays 300, timesup 50,
            // and unlock 18 alone 120.
            NewRun(difficulty);
            Packer.Print(S);
            OrderIs(100, 0);
            OrderPage page = S.Printer.orderPageObjs[0].GetComponent<OrderPage>();
            foreach (string word in kind.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (word == "express") { page.hasCountdown = true; page.QuickOrderRemainingTime = 60; }
                else if (word == "special") page.isSpecial = true;
                else if (word == "gift") page.isGift = true;
                else if (word == "timesup") S.Run.TimesUp = true;
                else if (word == "coffee") S.Coffee.bonusControls[1] = true;
                else S.Packing.Unlocks[int.Parse(word)] = 1;
            }
            ShipFirstOrder(new[] { 0 });

            Assert.Equal(pay, S.Run.currentMoney);
            Assert.Equal(pay, S.Summary.totalGain);
            // Shipping spends coffee bonus 1.
            Assert.False(S.Coffee.bonusControls[1]);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("IsFragile", new int[0], false, false, "", new[] { 0, 6, 7 })]
        [InlineData("IsFragile", new[] { 1 }, true, true, "", new int[0])]
        [InlineData("IsFragile", new int[0], false, false, "coffee", new[] { 0, 6, 7 })]
        [InlineData("IsFlammable", new int[0], false, false, "", new[] { 1 })]
        [InlineData("IsFlammable", new[] { 2 }, false, false, "", new int[0])]
        [InlineData("IsChemical", new int[0], false, false, "", new[] { 2 })]
        [InlineData("IsChemical", new[] { 4 }, false, false, "", new int[0])]
        [InlineData("IsRadioactive", new int[0], false, false, "", new[] { 3 })]
        [InlineData("IsRadioactive", new[] { 3 }, false, false, "", new int[0])]
        [InlineData("IsHeavy", new int[0], false, false, "", new[] { 4 })]
        [InlineData("IsHeavy", new[] { 5 }, false, false, "", new int[0])]
        [InlineData("IsWet", new int[0], false, false, "", new[] { 5 })]
        [InlineData("IsWet", new[] { 6 }, false, false, "", new int[0])]
        public void EachMissingHazardLabelCostsItsPenalty(string hazard, int[] labels, bool fill, bool wrap, string coffee, int[] slots)
        {
            LabelsRun();
            OrderIs(1000, 0);
            // Item 0 gets one hazard through the named ItemTypes field and is shipped with the
            // given labels, filling and wrap.
            typeof(ItemTypes).GetField(hazard).SetValue(S.Items.items[0], true);
            S.Coffee.bonusControls[2] = coffee != "";
            BoxController box = ShipFirstOrder(new[] { 0 }, labels, fill, wrap);

            // Each listed slot of penaltyValues holds 1000 times penaltyMultipliers[1] over 100,
            // in integer math. A fragile item with nothing added fills slots 0, 6 and 7, so three
            // penalties are charged, and stickersPenalty counts only slot 0 because only slots
            // below 6 count. Coffee bonus 2 waives the charge but keeps the recorded values, and
            // shipping spends it.
            int penalty = 1000 * (int)GameController.instance.penaltyMultipliers[1] / 100;
            int charged = coffee == "" ? penalty * slots.Length : 0;
            Assert.Equal(Enumerable.Range(0, 8).Select(i => slots.Contains(i) ? penalty : 0), box.penaltyValues);
            Assert.Equal(charged, box.totalPenalty);
            Assert.Equal(1000 - charged, S.Run.currentMoney);
            Assert.Equal(slots.Count(i => i < 6), S.Summary.stickersPenalty);
            Assert.False(S.Coffee.bonusControls[2]);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("", -30)]
        [InlineData("21", 0)]
        [InlineData("coffee", 0)]
        public void AFailedOrderCostsThirtyPercentOnceWaived(string waiver, int afterFirst)
        {
            NewRun();
            Packer.Print(S);
            // The order asks for two of item 0 and is worth 100, so a box of one fails. The first
            // failure costs 30 unless unlock 21 or coffee bonus 2 waives it; the second always
            // costs 30. moneyCut records 60 either way.
            OrderIs(100, 0, 0);
            if (waiver == "21") S.Packing.Unlocks[21] = 1;
            S.Coffee.bonusControls[2] = waiver == "coffee";
            ShipFirstOrder(new[] { 0 });
            Assert.Equal(afterFirst, S.Run.currentMoney);
            ShipFirstOrder(new[] { 0 });

            Assert.Equal(afterFirst - 30, S.Run.currentMoney);
            Assert.Equal(2, S.Orders.orderStatus[0]);
            Assert.Equal(2, S.Summary.wrongOrdersSent);
            Assert.Equal(60, S.Summary.moneyCut);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("no address", 0)]
        [InlineData("empty", 0)]
        [InlineData("unknown address", -30)]
        [InlineData("failed", -60)]
        public void TheBeltEndRefundsAWrongBoxAndDestroysAnEmptyOne(string kind, int money)
        {
            NewRun();
            Packer.Print(S);
            // The order is worth 200 and asks for two of item 0. An unaddressed box and an empty
            // one cost nothing on shipping, an unknown address costs 30, and a box sent to the
            // real order fails it, costing 60.
            OrderIs(200, 0, 0);
            BoxController box = Packed(kind == "empty" ? new int[0] : new[] { 0 });
            if (kind == "unknown address") Packer.Address(S, box, 999);
            if (kind == "failed") Packer.Address(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);
            Assert.Equal(money, S.Run.currentMoney);
            Packer.RideToEnd(S, box);

            // At the belt end an empty box is destroyed and leaves the giver's list. Any other box
            // comes back refunded, within half a unit of refundPos, movable again and not loaded
            // on the truck.
            if (kind == "empty")
            {
                Assert.True(box == null);
                Assert.Empty(S.BoxGivers.CurrentBoxList);
            }
            else
            {
                Assert.True(box.isRefunded);
                Assert.True(Vector3.Distance(S.BeltEnd.refundPos.position, box.transform.position) < 0.5f);
                Assert.True(box.GetComponent<ObjectMovement>().canMove);
                Assert.Empty(S.Truck.boxesReadyToGo);
            }
            Assert.Empty(Engine.Errors);
        }
    }
}
