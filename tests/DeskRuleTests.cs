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
        // ---- P4: the knife peels labels --------------------------------------------------------------

        [Theory]
        [InlineData(1, "hasBreakableStamp")]
        [InlineData(2, "hasFlammableStamp")]
        [InlineData(3, "hasRadioactiveStamp")]
        [InlineData(4, "hasChemicalStamp")]
        [InlineData(5, "hasHeavyStamp")]
        [InlineData(6, "hasWetStamp")]
        public void P4_TheKnifePeelsALabelAndClearsOnlyItsHazardFlag(int label, string flag)
        {
            LabelsRun();
            BoxController box = Packed(new[] { 0 }, new[] { 1, 2, 3, 4, 5, 6 });
            string[] flags = { "hasBreakableStamp", "hasFlammableStamp", "hasRadioactiveStamp", "hasChemicalStamp", "hasHeavyStamp", "hasWetStamp" };
            Assert.All(flags, f => Assert.True((bool)Host.Get(box, f)));
            Stamp stamp = box.stickersApplied.Select(g => g.GetComponent<Stamp>()).First(st => st != null && st.stampId == label);

            Hand.Drag(S.Knife.transform.parent.gameObject, box.transform.position, () => Hand.Meet(S.Knife, stamp));
            Assert.All(flags, f => Assert.Equal(f != flag, (bool)Host.Get(box, f)));
            Assert.True(stamp == null);
            Assert.Empty(Engine.Errors);
        }

        // ---- P5: address keys ---------------------------------------------------------------------

        [Fact]
        public void P5_AddressKeysWaitUntilTheStampIsOnABox()
        {
            NewRun();
            Packer.Print(S);
            BoxController box = Packed(new[] { 0 });
            Stamp stamp = null;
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

        // ---- P7: order matching, pay, penalties, the fail cut, refunds ---------------------------

        [Theory]
        [InlineData(new[] { 0, 0 }, new[] { 0, 0 }, true)]
        [InlineData(new[] { 0, 0 }, new[] { 0 }, false)]
        [InlineData(new[] { 0 }, new[] { 0, 0 }, false)]
        [InlineData(new[] { 0, 51 }, new[] { 51, 0 }, true)]
        [InlineData(new[] { 0, 51 }, new[] { 0, 58 }, false)]
        public void P7_AnOrderPassesOnlyWithExactlyItsItems(int[] order, int[] packed, bool passes)
        {
            NewRun();
            Packer.Print(S);
            OrderIs(100, order);
            ShipFirstOrder(packed);

            Assert.Equal(passes ? 0 : 2, S.Orders.orderStatus[0]);
            Assert.Equal(passes ? 1 : 0, S.Summary.ordersCompleted);
            Assert.Equal(passes ? 100 : -30, S.Run.currentMoney);
            Assert.Empty(Engine.Errors);
        }
    }
}
