/*
 * Drives whole packing-desk runs through scripted clicks, drags, key presses and simulated frames,
 * and checks the resulting game state. DeskTest keeps the current scene in S; every helper reads
 * and changes that one scene, so a run must be started with NewRun, LabelsRun or GameScene.LoadRun
 * before any helper is used. Packed builds a box in a fixed order: take it, fill it, put items in,
 * close the flaps, tape it, then stamp labels. OrderIs and ShipFirstOrder build on Packed to fix
 * the first order and ship a box against it. Each fact ends by asserting that Engine.Errors is
 * empty, so any error logged during the scripted play fails the test.
 */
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
        /// <summary>
        /// The scene of the current run. It is null until a run is started, and each start replaces
        /// it, so the helpers always act on the most recently started run.
        /// </summary>
        protected GameScene S;

        /// <summary>
        /// Both arguments go straight to GameScene.StartNewRun, so the defaults give a non-tutorial
        /// run at difficulty 1.
        /// </summary>
        protected void NewRun(int difficulty = 1, bool tutorial = false) => S = GameScene.StartNewRun(difficulty, tutorial);

        /// <summary>A saved run on day 2 with every label stamp bought (unlocks 4-8), printed.</summary>
        protected void LabelsRun()
        {
            // The callback edits the save before the run is built from it; the loop sets indices 4
            // through 8 inclusive, which is five entries.
            S = GameScene.LoadRun(2, save =>
            {
                for (int i = 4; i <= 8; i++) save.Unlocks[i] = 1;
            });
            // Printing right after loading means tests using this helper start with the day's
            // order pages and item boxes already out.
            Packer.Print(S);
        }

        /// <summary>
        /// A new box, filled if asked, with items laid on the table (wrapped if asked) moved in, the
        /// flaps closed and taped, and labels stamped.
        /// </summary>
        protected BoxController Packed(int[] items, int[] labels = null, bool fill = false, bool wrap = false)
        {
            // The box sits at the packing spot, and every later step in this helper works relative
            // to its position.
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            // Filling goes in before any item, while the box is still open and empty, with the box
            // itself as the drop target.
            if (fill) Packer.StampOn(box, S.Foam, box);
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is made on the table and, when wrap is set, wrapped there before it is
                // moved, so it enters the box already wrapped.
                GeneralItemController item = Packer.ItemOnTable(S, items[i], Packer.Table);
                if (wrap) Packer.Wrap(S, item);
                // Items go on a three-column grid centred on the box, one unit apart: index 0
                // lands at (-1,-1), index 4 at (0,0) and index 5 at (1,0). Without the offsets,
                // items dropped on one spot would overlap, and the item test below shows that an
                // overlapping drop is refused.
                Packer.MoveItem(item, box, box.transform.position + new Vector3(i % 3 - 1, i / 3 - 1, 0));
            }
            // The flaps must be shut before taping, because
            // TapeSealsAClosedBoxAndTheKnifeCutsItOpen only tapes a closed box.
            Packer.CloseLids(box);
            Packer.Tape(S, box);
            // A null labels array stands for no labels; each index selects a sticker stack from
            // S.Stickers, and stamping happens last, on the taped box.
            foreach (int label in labels ?? new int[0]) Packer.StampOn(box, S.Stickers[label]);
            return box;
        }

        /// <summary>The first order of the batch made to hold these items at this value.</summary>
        protected void OrderIs(int value, params int[] items)
        {
            // Clearing first makes order1 exactly the given items, in the given order, whatever
            // the run had generated for it.
            S.Orders.order1.Clear();
            S.Orders.order1.AddRange(items);
            // Only entry 0 of valueOfOrders is overwritten, so the values of the other orders are
            // left as the run set them.
            S.Orders.valueOfOrders[0] = value;
        }

        /// <summary>Prints the day's orders and ships a box packed with these items and labels to the first address.</summary>
        protected BoxController ShipFirstOrder(int[] items, int[] labels = null, bool fill = false, bool wrap = false)
        {
            // The box is fully built by Packed before any address is added.
            BoxController box = Packed(items, labels, fill, wrap);
            // The address always comes from entry 0 of orderAdress, so the box is matched against
            // the order that OrderIs rewrites.
            Packer.Address(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);
            return box;
        }
    }

    /// <summary>
    /// Each fact starts its own run, either with NewRun or with GameScene.LoadRun for a given day,
    /// so no state from one test carries into the next.
    /// </summary>
    public class DeskTests : DeskTest
    {
        // ---- print the orders -------------------------------------------------------------------

        [Fact]
        public void PrinterButtonPrintsTheOrdersAndSendsTheirItemBoxes()
        {
            // The tutorial run is the one whose printed page and item box contents are checked
            // exactly below.
            NewRun(tutorial: true);
            Hand.Click(S.PrinterButton);
            // The 1.2 seconds let the printing finish before the page and the belt are inspected.
            Engine.Seconds(1.2f);

            // Single also proves that exactly one order page exists after one press.
            OrderPage page = Object.FindObjectsOfType<OrderPage>().Single();
            Assert.Equal("100", page.orderIndex.text);
            // Every item line of the page ends in a newline, the last one included.
            Assert.Equal("-Item 166\n-Item 170\n-Item 51\n-Item 58\n", page.orderText.text);
            BoxController itemBox = S.Belt.boxes.Single().GetComponent<BoxController>();
            // Sorting the ids makes the check independent of the order in which the items were put
            // in the box.
            Assert.Equal(new[] { 51, 58, 166, 170 }, itemBox.itemsInside.Select(i => i.ItemId).OrderBy(i => i));
            // The items travel in the item box inactive until they are taken out.
            Assert.True(itemBox.itemsInside.All(i => !i.gameObject.activeSelf));
            // The counter reads zero finished out of one order.
            Assert.Equal("0/1", S.Run.ordersText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WhenABatchIsDoneThePrinterButtonPrintsTheNext()
        {
            // This run loads on day 15.
            S = GameScene.LoadRun(15, save => save.Unlocks[26] = 1); // the cat keeps to its pillow
            Packer.Print(S);
            // The run holds two batches, and orderCounter[k] is the number of orders in batch k.
            Assert.Equal(2, S.Run.orderCounter.Count);
            Assert.Equal(S.Run.orderCounter[0], S.Printer.orderPageObjs.Count);
            for (int j = 0; j < S.Run.orderCounter[0]; j++)
            {
                // Each order j of the first batch is packed with exactly the items
                // returnWantedOrder gives for it and shipped to its own address j.
                BoxController box = Packed(S.Orders.returnWantedOrder(j).ToArray());
                Packer.Address(S, box, S.Orders.orderAdress[j]);
                Packer.Ship(S, box);
            }
            // After every order of the first batch has shipped, completedOrderAmount is expected
            // to be 1.
            Assert.Equal(1, S.Run.completedOrderAmount);
            // A second print is only checked after the first batch is done, and it must bring out
            // the next batch.
            Packer.Print(S);

            Assert.Equal(S.Run.orderCounter[1], S.Printer.orderPageObjs.Count);
            // Counting the -1 entries checks that the second batch's orders start in that status,
            // one per page.
            Assert.Equal(S.Run.orderCounter[1], S.Orders.orderStatus.Count(st => st == -1));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheTimedModeClockCountsDownTheOrdersTime()
        {
            // Difficulty 2 is the mode with a visible clock.
            NewRun(difficulty: 2);
            Assert.True(S.Run.clock.activeSelf);
            Hand.Click(S.PrinterButton);
            // Each order adds 20 seconds to a 60-second base. For example, orderCounter {3} gives
            // 60 + 20 * 3 = 120 seconds.
            float time = 60 + 20 * S.Run.orderCounter.Sum();
            Assert.Equal(time, S.Run.TimeLeft);
            Engine.Seconds(10f);
            // The final argument 0 is xUnit's precision in decimal places, which absorbs
            // frame-step rounding in the countdown.
            Assert.Equal(time - 10, S.Run.TimeLeft, 0);
            // The text must always be the converter's rendering of the current TimeLeft, not a
            // value cached earlier.
            Assert.Equal(S.Run.timeTextConverter(S.Run.TimeLeft), S.Run.timeText.text);
            // Running a further full time span goes past zero, and the text must clamp at 00:00
            // rather than go negative.
            Engine.Seconds(time);
            Assert.True(S.Run.TimesUp);
            Assert.Equal("00:00", S.Run.timeText.text);
            Assert.Empty(Engine.Errors);
        }

        // ---- boxes -------------------------------------------------------------------------------

        [Fact]
        public void ABoxComesOffThePileAndAnEmptyOneGoesBack()
        {
            NewRun();
            // Pile 0 is the source of the box taken below.
            BoxGiver pile = S.BoxGivers.allBoxes[0];
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            Assert.Equal(Packer.Packing, box.transform.position);
            Assert.Equal(Vector3.one, box.transform.localScale);
            // After one box is taken the pile shows 4, and after that box comes back
            // remainingAmount is 5.
            Assert.Equal("4", pile.textControl.text);

            // The touch runs inside the drag and again after release, so the pile sees the box
            // both while it is held and after it is dropped.
            Hand.Drag(box, pile.transform.position, () => Hand.Touch(box, pile), 0);
            Hand.Touch(box, pile);
            // One frame passes before the null check, because Unity destroys objects at the end of
            // the frame.
            Engine.Frame();
            // The == null check uses Unity's overloaded equality, which is true for a destroyed
            // object even though the C# reference is not null.
            Assert.True(box == null);
            Assert.Equal(5, pile.remainingAmount);
            Assert.Empty(S.BoxGivers.CurrentBoxList);
            Assert.Empty(Engine.Errors);
        }

        // ---- move things --------------------------------------------------------------------------

        [Fact]
        public void ItemsGoFromTheItemBoxIntoABoxWholeNotOffTheDeskAndItsFlapsCloseInOrder()
        {
            NewRun();
            // Printing produces the item box that the items are taken from.
            Packer.Print(S);
            BoxController itemBox = Packer.TakeItemBox(S, Packer.Table);
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            GeneralItemController first = itemBox.itemsInside[0], second = itemBox.itemsInside[1];
            // An item dropped at the box's centre joins the box and is parented under its insides
            // collider.
            Packer.MoveItem(first, box, box.transform.position);
            Assert.Equal(new[] { first }, box.itemsInside);
            Assert.Same(box.insidesCollider.transform, first.transform.parent);

            // Dropped 1.8 units to the right of the box's centre, the item is not taken by the box
            // and stays in the item box.
            Packer.MoveItem(second, box, box.transform.position + new Vector3(1.8f, 0, 0));
            Assert.Contains(second, itemBox.itemsInside);
            Assert.Same(itemBox.insidesCollider.transform, second.transform.parent);
            // This drag leaves the item box's insides and overlaps the first item, so the next
            // touch with the box's insides comes while the two items overlap.
            Hand.Drag(second, first.transform.position, () =>
            {
                Hand.Touch(second, itemBox.insidesCollider, "Exit");
                Hand.Touch(second.overlapCollider, first.overlapCollider);
            }, 0);
            Hand.Touch(second, box.insidesCollider);
            Engine.Seconds(0.2f);
            Assert.Contains(second, itemBox.itemsInside);
            // The overlapping drop is refused: the item falls back to the item box, and the box
            // still holds only the first item.
            Assert.Single(box.itemsInside);

            // Dropped off the desk's edge, an item is sent back.
            GeneralItemController loose = Packer.ItemOnTable(S, 0, Packer.Table);
            // The barrier is looked up by name under the desk, so renaming that child would break
            // this lookup.
            Transform edge = S.Desk.transform.Find("OutOfDeskBarrier");
            Hand.Drag(loose, edge.position, () => Hand.Touch(loose, edge), 0);
            Engine.Seconds(0.2f);
            // A dropped item that touches the barrier goes back to the spot where it was made,
            // Packer.Table.
            Assert.Equal(Packer.Table, loose.transform.position);

            // Clicking lid 2 opens it, and the assertion checks it opened before all flaps are
            // closed again.
            Hand.Click(box.lids[2]);
            Assert.True(box.lids[2].isOpen);
            Packer.CloseLids(box);
            Assert.True(box.fullyClosed());
            // Once the box is fully closed, items inside it can no longer be moved.
            Assert.False(first.GetComponent<ObjectMovement>().canMove);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RotationKeysAndTheWheelTurnTheHeldBoxOnly()
        {
            NewRun();
            // A second box on the table is the control: turning must reach only the box being
            // held.
            BoxController box = Packer.TakeBox(S, Packer.Packing), other = Packer.TakeBox(S, Packer.Table);
            Hand.Aim(box.transform.position);
            // The box is held by sending OnBeginDrag directly, without a full drag, so the keys
            // below act on a held box.
            Hand.Send<UnityEngine.EventSystems.IBeginDragHandler>(box.gameObject, h => h.OnBeginDrag(Hand.Pointer()));
            // DeltaAngle maps eulerAngles.z from 0–360 into -180–180, so a turn of 330 reads as
            // -30.
            float Angle() => Mathf.DeltaAngle(0, box.transform.eulerAngles.z);

            HostInput.Press(KeyCode.E);
            Engine.Frames(6);
            HostInput.Release(KeyCode.E);
            Engine.Frame();
            // Six frames with E held reach -30 degrees, within one decimal place.
            Assert.Equal(-30f, Angle(), 1);
            HostInput.Tap(KeyCode.Q);
            Engine.Frames(2);
            // Two frames after tapping Q bring the angle back by 5, from -30 to -25.
            Assert.Equal(-25f, Angle(), 1);
            HostInput.Tap(KeyCode.R);
            Engine.Seconds(1f);
            // Within one second after R, the angle returns to zero.
            Assert.Equal(0f, Angle(), 1);
            HostInput.Scroll(1);
            Engine.Frame();
            // One wheel step turns the box past -20 degrees within a single frame, the same
            // direction as E.
            Assert.True(Angle() < -20f);
            Assert.Equal(0f, other.transform.eulerAngles.z);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Let go while the game is paused, a held box is dropped: off the lifted layer and depth, also after a later grab.</summary>
        [Fact]
        public void ABoxLetGoWhilePausedIsDropped()
        {
            NewRun();
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            // The local z before the grab is the resting depth the box must return to.
            float z = box.transform.localPosition.z;
            Hand.Drag(box, Packer.Table, () =>
            {
                // Escape is tapped while the box is still held, so the release happens with the
                // game paused.
                HostInput.Tap(KeyCode.Escape);
                Engine.Frame();
            });
            // This second Escape unpauses, which the timeScale check below confirms.
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(1f, Time.timeScale);
            Assert.False(box.GetComponent<ObjectMovement>().inHand);
            // Letting go must undo the lift: the box is back on the Default layer and at its
            // resting depth.
            Assert.Equal(LayerMask.NameToLayer("Default"), box.gameObject.layer);
            Assert.Equal(z, box.transform.localPosition.z);

            // A later normal grab and release must again end at the same depth, so the pause did
            // not shift where the box rests.
            Hand.Drag(box, Packer.Packing);
            Assert.Equal(z, box.transform.localPosition.z);
            Assert.Empty(Engine.Errors);
        }

        // ---- tape and knife ------------------------------------------------------------------------

        [Fact]
        public void TapeSealsAClosedBoxAndTheKnifeCutsItOpen()
        {
            NewRun();
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            Packer.CloseLids(box);
            // carryOff: false leaves the tape machine lying on the box, which the second Tape call
            // later relies on.
            Packer.Tape(S, box, carryOff: false);
            Assert.True(box.isSealed);
            Assert.NotNull(box.currentTape);
            // One tape uses one unit: the machine reads 9 after the first tape and 8 after the
            // second.
            Assert.Equal(9, S.TapeMachine.remainingAmount);

            GameObject tape = box.currentTape.gameObject;
            // The knife is moved by dragging its parent, and it cuts by meeting each of the two
            // tape points in turn.
            Hand.Drag(S.Knife.transform.parent.gameObject, box.transform.position, () =>
            {
                Hand.Meet(S.Knife, box.tapePoints[0].GetComponent<BoxTapePoints>());
                Hand.Meet(S.Knife, box.tapePoints[1].GetComponent<BoxTapePoints>());
            });
            // Half a second lets the cut finish before the box is checked.
            Engine.Seconds(0.5f);
            Assert.False(box.isSealed);
            // Cutting the tape also clears every sticker applied to the box.
            Assert.Empty(box.stickersApplied);
            Assert.True(tape == null);

            // The machine left lying on the box tapes it again.
            Packer.Tape(S, box);
            Assert.True(box.isSealed);
            Assert.Equal(8, S.TapeMachine.remainingAmount);
            Assert.Empty(Engine.Errors);
        }

        // ---- stamps -------------------------------------------------------------------------------

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheAddressTypedOnKeysOrKeypadGivesTheBoxItsOrder(bool keypad)
        {
            NewRun();
            Packer.Print(S);
            BoxController box = Packed(new[] { 0 });
            // Stamp 0 opens the address minigame, and the box's order comes from what is typed
            // into it.
            Stamp stamp = Packer.StampOn(box, S.Stickers[0]);
            Assert.True(stamp.addressMiniGame.activeSelf);
            // Adding an empty string turns the numeric address into its digit string.
            string address = S.Orders.orderAdress[0] + "";
            // The typed text is the first two digits, a wrong 5 that backspace erases, the third
            // digit, then a 9 and Enter. The assertion below expects the shown text to equal the
            // address.
            string typed = address.Substring(0, 2) + "5\b" + address[2] + "9\n";
            if (keypad)
                foreach (char c in typed)
                    Hand.Click(stamp.addressMiniGame.transform.GetChild(c == '\b' ? 10 : c == '\n' ? 11 : c - '0'));
            else
                Packer.Type(typed);

            Assert.Equal(address, stamp.addressText.text);
            // The accepted address gives the box the index of the first order.
            Assert.Equal(0, box.orderIndex);
            Assert.True(box.hasOrderStamp);
            // The stamp ends up parented to the box's sticker area.
            Assert.Same(box.stickersArea, stamp.transform.parent);
            Assert.Equal(9, S.Stickers[0].remainingAmount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FillingGoesIntoAnOpenBoxInTheChosenColour()
        {
            S = GameScene.LoadRun(2, save => save.Unlocks[9] = 1);
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            // Palette child 2 selects colour 2; the choice is made before the filling is dropped.
            Hand.Click(S.Foam.colorPalette.transform.GetChild(2));
            Packer.StampOn(box, S.Foam, box);

            Assert.True(box.hasFilling);
            // The filling drawn matches the chosen index, and that index is also written into the
            // save.
            Assert.True(box.fillings[2].activeSelf);
            Assert.Equal(9, S.Foam.remainingAmount);
            Assert.Equal(2, Save.instance.Game.fillingColorId);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBarcodeReaderPrintsTheAddressOfAScannedPageAndASpareGoesBack()
        {
            // The unlock set here is the one that makes the reader active, as the next assertions
            // check.
            S = GameScene.LoadRun(2, save => save.Unlocks[13] = 1);
            Packer.Print(S);
            BoxController box = Packed(new[] { 0 });
            OrderPage page = S.Printer.orderPageObjs[0].GetComponent<OrderPage>();
            GameObject reader = S.BarcodeReader.transform.parent.gameObject;
            Assert.True(reader.activeInHierarchy);
            // The reader scans when it meets the page's child named Barcode during the drag.
            Hand.Drag(reader, page.transform.position, () => Hand.Meet(S.BarcodeReader, page.transform.Find("Barcode")));
            Stamp stamp = S.BarcodeReader.spawnPos.GetComponentInChildren<Stamp>();
            // The spawned stamp carries the scanned page's address id as its text.
            Assert.Equal(page.adressId + "", stamp.addressText.text);

            Hand.Drag(stamp, box.transform.position, null, 0);
            // Touching a lid with the scanned stamp gives the box order 0, the same result as
            // typing the address.
            Hand.Touch(stamp, box.lids[0]);
            Assert.Equal(0, box.orderIndex);
            // Each scan takes one unit from sticker stack 0, which reads 9 after the first scan
            // and 8 after the second.
            Assert.Equal(9, S.Stickers[0].remainingAmount);

            // A spare stamp put back on its box is refunded.
            Hand.Drag(reader, page.transform.position, () => Hand.Meet(S.BarcodeReader, page.transform.Find("Barcode")));
            Stamp spare = S.BarcodeReader.spawnPos.GetComponentInChildren<Stamp>();
            Assert.Equal(8, S.Stickers[0].remainingAmount);
            Hand.Drag(spare, S.Stickers[0].transform.position, null, 0);
            Hand.Touch(spare, S.Stickers[0]);
            // The extra frame lets the stamp's destruction take effect before the null check.
            Engine.Frame();
            Assert.True(spare == null);
            // The refund brings stack 0 back from 8 to 9.
            Assert.Equal(9, S.Stickers[0].remainingAmount);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("tape")]
        [InlineData("mat")]
        public void APaletteColourIsKeptInTheSave(string palette)
        {
            // Each palette has its own unlock index, picked here from the palette argument.
            S = GameScene.LoadRun(2, save => save.Unlocks[palette == "tape" ? 10 : 11] = 1);
            GameObject button = palette == "tape" ? S.TapeMachine.colorChangerButton : S.CuttingMat.colorChangerButton;
            Assert.True(button.activeSelf);
            Hand.Click(button);
            // The cast to Component gives both branches of the conditional one common type, which
            // C# needs when the two buttons arrays differ in element type.
            Hand.Click((palette == "tape" ? S.TapeMachine.buttons[3] : (Component)S.CuttingMat.buttons[3]));

            // Button index 3 is stored as colour id 3 in the save field of the palette used.
            Assert.Equal(3, palette == "tape" ? Save.instance.Game.tapeColorId : Save.instance.Game.matColorId);
            if (palette == "tape")
            {
                BoxController box = Packer.TakeBox(S, Packer.Packing);
                Packer.CloseLids(box);
                Packer.Tape(S, box);
                // The sprite name checks that the tape laid after the change uses colour 3.
                Assert.Equal("Tape3", box.currentTape.GetComponent<SpriteRenderer>().sprite.name);
            }
            Assert.Empty(Engine.Errors);
        }

        // ---- bubble wrap ----------------------------------------------------------------------------

        /// <summary>Held still, the roll lays no second piece on the spot it covered; rolled across, it wraps the item.</summary>
        [Fact]
        public void RollingTheWrapOverAFragileItemProtectsIt()
        {
            NewRun();
            GeneralItemController still = Packer.ItemOnTable(S, 1, Packer.Packing);
            // The 0 passed here makes the roll lay once without moving, leaving one mask and no
            // protection.
            Packer.Wrap(S, still, 0);
            Assert.Single(still.GetComponentsInChildren<SpriteMask>());
            Assert.False(still.isProtected);

            GeneralItemController item = Packer.ItemOnTable(S, 1, Packer.Table);
            // Sticker warning 0 shows on item 1 before wrapping and is hidden once the item is
            // protected.
            Assert.True(item.stickerWarnings.stickers[0].activeSelf);
            Packer.Wrap(S, item);

            Assert.True(item.isProtected);
            Assert.False(item.stickerWarnings.stickers[0].activeSelf);
            // A single renderer drawn inside the mask shows that the full roll laid exactly one
            // wrap layer.
            Assert.Equal(1, item.GetComponentsInChildren<SpriteRenderer>().Count(r => r.maskInteraction == SpriteMaskInteraction.VisibleInsideMask));
            // A wrap uses one unit of the roll.
            Assert.Equal(9, S.BubbleWrap.remainingAmount);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Let go over an item and taken up again without leaving it, the roll goes on laying wrap on it.</summary>
        [Fact]
        public void TheRollTakenUpAgainOverAnItemGoesOnWrappingIt()
        {
            NewRun();
            GeneralItemController item = Packer.ItemOnTable(S, 1, Packer.Table);
            // The first lay happens without moving; the drag then takes the roll up again and,
            // still touching the item, moves it 1.2 units along.
            Packer.Wrap(S, item, 0);
            Hand.Drag(S.BubbleWrap, item.transform.position + new Vector3(1.2f, 0, 0), () => Hand.Touch(S.BubbleWrap, item));
            // The second mask shows that the roll went on laying wrap after being taken up again.
            Assert.Equal(2, item.GetComponentsInChildren<SpriteMask>().Length);
            Assert.Empty(Engine.Errors);
        }

        // ---- ship a box -------------------------------------------------------------------------

        [Fact]
        public void SpeedButtonsStepTheBeltAndTheBoxesOnIt()
        {
            NewRun();
            Packer.Print(S);
            // The item box from printing rides the belt, so its speed follows the belt's.
            BoxController itemBox = S.Belt.boxes[0].GetComponent<BoxController>();
            for (int i = 0; i < 4; i++) Hand.Click(S.BeltButtons[1]);
            // Four presses of button 1 reach 22, and one press of button 0 takes 4 off, giving 18.
            Assert.Equal(22f, S.Belt.movementSpeed);
            Hand.Click(S.BeltButtons[0]);
            Assert.Equal(18f, S.Belt.movementSpeed);
            // The speed change reaches the box already on the belt, not only boxes placed later.
            Assert.Equal(18f, itemBox.moveSpeed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void APenaltyPrintsAWarningSlipThatListsItUntilClosed()
        {
            NewRun();
            Packer.Print(S);
            // Order 0 is fixed as item 1 worth 100; the box shipped next holds item 1 with no
            // filling, wrap or label, and that earns a warning slip.
            OrderIs(100, 1);
            ShipFirstOrder(new[] { 1 });
            Engine.Seconds(1f);
            OrderPage slip = Object.FindObjectsOfType<OrderPage>().Single(p => p.isWarningPage);
            // A right click on the slip opens the warning paper.
            Hand.Click(slip, right: true);

            Assert.True(S.WarningPaper.gameObject.activeSelf);
            var rows = S.WarningPaper.penaltyArea.GetComponentsInChildren<WarningPaperPenalties>();
            // Three penalty rows are expected, in this order, each charged $1.
            Assert.Equal(new[] { "Text 503", "Text 507", "Text 508" }, rows.Select(r => r.penaltyText.GetComponent<TMPro.TextMeshProUGUI>().text));
            Assert.All(rows, r => Assert.Equal("$1", r.chargeText.text));

            // Its normal X only hides it; its side X also takes the rows off.
            Hand.Click(S.WarningPaper.transform.Find("NormalX"));
            Assert.False(S.WarningPaper.gameObject.activeSelf);
            Hand.Click(slip, right: true);
            Hand.Click(S.WarningPaper.transform.Find("SideX"));
            // A frame passes before the child count is read, because rows removed with Unity's
            // Destroy disappear only at the end of the frame.
            Engine.Frame();
            Assert.False(S.WarningPaper.gameObject.activeSelf);
            Assert.Equal(0, S.WarningPaper.penaltyArea.childCount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OrderPagesTickAndAnExpressOrderRunsOut()
        {
            // A fixed seed makes the generated orders the same on every run, so page 0 is always
            // the one with a countdown.
            Random.InitState(5);
            S = GameScene.LoadRun(5, save => save.Unlocks[26] = 1); // the cat keeps to its pillow
            Packer.Print(S);
            OrderPage express = S.Printer.orderPageObjs[0].GetComponent<OrderPage>(), other = S.Printer.orderPageObjs[1].GetComponent<OrderPage>();
            Assert.True(express.hasCountdown);
            Assert.Equal(120f, express.quickOrderSlider.maxValue);
            // A box holding item 51 goes to order 1's address and is marked wrong on that order's
            // page.
            BoxController wrong = Packed(new[] { 51 });
            Packer.Address(S, wrong, S.Orders.orderAdress[1]);
            Packer.Ship(S, wrong);
            Assert.True(other.wrongTick.activeSelf);
            // Integer arithmetic gives 30 percent, rounded down, of order 1's value. For example,
            // a value of 150 gives 45.
            int cut = S.Orders.valueOfOrders[1] * 30 / 100;

            // After the 120 seconds that were the slider's maximum, the express countdown is gone.
            Engine.Seconds(120f);
            Assert.False(express.hasCountdown);
            Assert.False(express.quickOrderControl.activeSelf);
            int value = S.Orders.valueOfOrders[0];
            BoxController box = Packed(S.Orders.order1.ToArray());
            Packer.Address(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);
            Assert.True(express.doneTick.activeSelf);
            // Money equals order 0's full value minus the cut for the wrong shipment. The run
            // started with none, so the express order pays in full even after its countdown ran
            // out.
            Assert.Equal(value - cut, S.Run.currentMoney);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ShippingAMatchingBoxPaysAndSendsItToTheTruck()
        {
            NewRun();
            Packer.Print(S);
            // Three seconds let the printed item boxes arrive on the belt.
            Engine.Seconds(3f);
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            // ToList copies the belt's boxes first, so the loop goes over a fixed set while boxes
            // are taken off the belt inside it.
            foreach (BoxController itemBox in S.Belt.boxes.Select(b => b.GetComponent<BoxController>()).ToList())
            {
                Packer.TakeItemBox(S, Packer.Table);
                // Every item of every item box goes into one box; all of them together make order
                // 0.
                Packer.MoveAll(itemBox, box);
            }
            int value = S.Orders.valueOfOrders[0];
            // The value is read before shipping, and the money is checked against it afterwards.
            Packer.Seal(S, box, S.Orders.orderAdress[0]);
            Packer.Ship(S, box);

            Assert.Equal(value, S.Run.currentMoney);
            // The money text is the value formatted with N0. For example, 1500 reads "$1,500" in a
            // culture that groups digits with commas.
            Assert.Equal("$" + value.ToString("N0"), S.Run.moneyText.text);
            Assert.Equal("1/1", S.Run.ordersText.text);
            Assert.True(S.Run.allOrdersDone);
            // The truck and summary are only checked after the box has ridden the belt to its end.
            Packer.RideToEnd(S, box);
            Assert.Contains(box.gameObject, S.Truck.boxesReadyToGo);
            Assert.Equal(1, S.Summary.ordersCompleted);
            Assert.Empty(Engine.Errors);
        }

        // ---- item minigames -----------------------------------------------------------------------

        [Fact]
        public void WipingTheDirtOffAnItemPaysAQuarterOfItsValue()
        {
            // On day 3, item 0 has a cleaning minigame.
            S = GameScene.LoadRun(3);
            GeneralItemController item = Packer.ItemOnTable(S, 0, Packer.Table);
            Assert.True(item.hasMiniGame);
            Hand.Click(item, right: true);
            CleaningMinigame game = S.MiniGames.GetComponentInChildren<CleaningMinigame>();
            // During one drag the sponge meets every dirt spot; the payment of 25 is already in
            // when the drag ends.
            Hand.Drag(game.Sponge, game.dirts[0].transform.position, () =>
            {
                foreach (GameObject dirt in game.dirts) Hand.Meet(game.Sponge.transform, dirt.transform);
            });
            Assert.Equal(25, S.Run.currentMoney);
            // The 1.1 seconds give the minigame time to close and remove the dirt.
            Engine.Seconds(1.1f);

            Assert.False(item.hasMiniGame);
            Assert.True(game == null);
            Assert.True(item.dirtObj == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void JoiningTheBrokenPiecesPaysThirty()
        {
            // On day 8, item 1 shows a broken state.
            S = GameScene.LoadRun(8);
            GeneralItemController item = Packer.ItemOnTable(S, 1, Packer.Table);
            Assert.True(item.breakObj.activeSelf);
            Hand.Click(item, right: true);
            // The frame lets the puzzle build its pieces before they are read.
            Engine.Frame();
            BrokenItemPieces[] pieces = S.MiniGames.GetComponentInChildren<BrokenItemPuzzleControl>().allPieces;
            // Piece 1 is dropped one unit to the right of piece 0, which counts as joining them.
            Hand.Drag(pieces[1], pieces[0].transform.position + Vector3.right);
            Engine.Seconds(0.6f);
            Assert.Equal(30, S.Run.currentMoney);
            // Two more seconds let the minigame close and the item lose its broken state.
            Engine.Seconds(2f);

            Assert.False(item.hasMiniGame);
            Assert.False(item.breakObj.activeSelf);
            Assert.Null(S.MiniGames.GetComponentInChildren<BrokentItemMiniGame>());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ACollectibleFigureGoesOnTheShelfSlotOfItsId()
        {
            NewRun();
            // The figure is made directly from prefab 1, not from an order.
            GameObject figureItem = Object.Instantiate(S.CollectiblePrefabs[1], Packer.Table, Quaternion.identity);
            // One frame lets the new object initialise before it is right-clicked.
            Engine.Frame();
            Hand.Click(figureItem, right: true);
            CollectibleShelfController shelf = S.MiniGames.GetComponentInChildren<CollectibleShelfController>();
            CollectibleShelfItem figure = shelf.item.GetComponent<CollectibleShelfItem>();
            // After 1.1 seconds the figure can be moved.
            Engine.Seconds(1.1f);
            Assert.True(figure.canMove);
            Vector3 start = figure.transform.position;
            Hand.Drag(figure, shelf.areas[0].transform.position, null, 0);
            Hand.Touch(figure, shelf.areas[0].transform);
            Engine.Seconds(0.2f);
            // Dropped on slot 0, the wrong slot for figure 1, the figure goes back to where it
            // started.
            Assert.Equal(start, figure.transform.position);

            Hand.Drag(figure, shelf.areas[1].transform.position, null, 0);
            Hand.Touch(figure, shelf.areas[1].transform);
            Engine.Seconds(2.1f);
            // Only the flag of the slot it fits, index 1 of three, is set; both the item and the
            // shelf are then destroyed.
            Assert.Equal(new[] { false, true, false }, S.Run.collectibleFiguresCollected);
            Assert.True(figureItem == null);
            Assert.True(shelf == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASpecialOrdersNoteIsReadThenShredded()
        {
            // On day 4, with this unlock set, the printed item box holds a single customer note.
            S = GameScene.LoadRun(4, save => save.Unlocks[26] = 1);
            Packer.Print(S);
            BoxController itemBox = Packer.TakeItemBox(S, Packer.Table);
            GeneralItemController note = itemBox.itemsInside.Single(i => i.isCustomerNote);
            // A null box moves the note alone to the packing spot.
            Packer.MoveItem(note, null, Packer.Packing);
            Hand.Click(note, right: true);
            Assert.True(S.CustomerNote.gameObject.activeSelf);
            Assert.Equal("Dear packer", S.CustomerNote.note.GetComponent<TMPro.TextMeshProUGUI>().text);
            Hand.Click(S.CustomerNote.transform.Find("Close").GetComponent<UnityEngine.UI.Button>());
            // Closing the note marks it as opened, and the shredder accepts it after that.
            Assert.True(note.customerNoteOpened);
            Assert.False(S.CustomerNote.gameObject.activeSelf);

            Hand.Drag(note, S.Shredder.transform.position, null, 0);
            Hand.Touch(note, S.Shredder);
            Engine.Seconds(1.1f);
            Assert.True(note == null);
            Assert.Empty(Engine.Errors);
        }

        // ---- desk extras --------------------------------------------------------------------------

        [Fact]
        public void TheShredderTakesADonePageAndReturnsAnOpenOne()
        {
            NewRun();
            Packer.Print(S);
            OrderPage page = S.Printer.orderPageObjs[0].GetComponent<OrderPage>();
            Vector3 start = page.transform.position;
            Hand.Drag(page, S.Shredder.transform.position, null, 0);
            Hand.Touch(page, S.Shredder);
            // A page whose order is not done is refused by the shredder and stays where it was.
            Assert.Equal(start, page.transform.position);

            // Order 0 is made item 0 worth 100, so the box shipped next completes it and the same
            // page is then accepted.
            OrderIs(100, 0);
            ShipFirstOrder(new[] { 0 });
            Hand.Drag(page, S.Shredder.transform.position, null, 0);
            Hand.Touch(page, S.Shredder);
            Engine.Seconds(1.1f);
            Assert.True(page == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TrashedBoxesPayOutAtTheRecycleBin()
        {
            NewRun();
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            Hand.Drag(box, S.TrashCan.transform.position, null, 0);
            Hand.Touch(box, S.TrashCan);
            // The 0.7 seconds let the trash can remove the box.
            Engine.Seconds(0.7f);
            Assert.True(box == null);
            Assert.Equal("x1", S.RecycleBin.amountText.text);

            Hand.Click(S.RecycleBin);
            // One trashed box pays 5 when the bin is clicked, and the bin's count goes back to
            // zero.
            Assert.Equal(5, S.Run.currentMoney);
            Assert.Equal(0, S.RecycleBin.currentAmount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OnDayThreeTheCatJumpsIntoANewBox()
        {
            S = GameScene.LoadRun(3);
            BoxController box = Packer.TakeBox(S, Packer.Packing);
            // On day 3 the cat jumps into the newly taken box within 0.6 seconds.
            Engine.Seconds(0.6f);

            Assert.True(box.hasCat);
            Assert.Same(box.insidesCollider.transform, S.Cat.transform.parent);
            Hand.Click(box.lids[0]);
            Assert.True(box.lids[0].isOpen);
            GeneralItemController item = Packer.ItemOnTable(S, 0, Packer.Table);
            Packer.MoveItem(item, box, box.transform.position);
            // With the cat inside, the box refuses an item even through an open flap.
            Assert.Empty(box.itemsInside);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ACoffeeDrinkWaitsOnTheDeskAndTellsItsBonus()
        {
            NewRun();
            // The bonus is picked before the camera move, and the drink shown afterwards must
            // match it.
            S.Coffee.GetRandomBonus();
            // moveCamera(0) is run as a coroutine on the run object, and the drink is read after
            // it finishes.
            S.Run.StartCoroutine(S.Run.moveCamera(0));
            Engine.Seconds(1.1f);
            DrinkOnDeskMovement drink = S.Coffee.drinkController.drink;
            Assert.True(drink.gameObject.activeSelf);
            Assert.Equal(S.Coffee.currentBonus, drink.drinkId);

            // A pointer-enter is sent directly to make the drink show its texts.
            Hand.Send<UnityEngine.EventSystems.IPointerEnterHandler>(drink.gameObject, h => h.OnPointerEnter(Hand.Pointer()));
            Assert.Equal("bonus " + S.Coffee.currentBonus, drink.drinkBonus.text);
            Assert.Equal("Coffee " + S.Coffee.currentBonus, S.Cursor.hoverItemName.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheEasterTreePaysOnTheTenthQuickTap()
        {
            NewRun();
            // Eleven taps 0.2 seconds apart; the test's name places the payout of 100 on the tenth
            // tap.
            for (int i = 0; i < 11; i++)
            {
                Hand.Click(S.EasterTree);
                Engine.Seconds(0.2f);
            }
            Assert.Equal(100, S.Run.currentMoney);
            Assert.True(S.Challenges.treeAnnoyed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TutorialStepsShowOnceAndThePostItReplaysTheLast()
        {
            NewRun(tutorial: true);
            TutorialsController tutorials = S.Tutorials;
            Assert.True(tutorials.tutorials[0].activeSelf);
            // While the first tutorial step shows, the countdown cannot start.
            Assert.False(S.Run.canCountdown);
            // Each check-mark click here comes after a 2.1-second wait.
            Engine.Seconds(2.1f);
            Hand.Click(tutorials.tutorials[0].GetComponent<TutorialTextsController>().checkMark);
            Assert.False(tutorials.tutorials[0].activeSelf);
            Assert.True(tutorials.postit.activeSelf);
            Assert.True(S.Run.canCountdown);

            Hand.Click(S.PrinterButton);
            // Pressing the printer brings up tutorial step 2.
            Assert.True(tutorials.tutorials[2].activeSelf);
            Engine.Seconds(2.1f);
            Hand.Click(tutorials.tutorials[2].GetComponent<TutorialTextsController>().checkMark);
            Hand.Click(tutorials.postit);
            // Clicking the post-it shows step 2 again, the last step seen, with the shade behind
            // it.
            Assert.True(tutorials.tutorials[2].activeSelf);
            Assert.True(tutorials.shade.activeSelf);
            Assert.Empty(Engine.Errors);
        }
    }
}
