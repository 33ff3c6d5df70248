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
