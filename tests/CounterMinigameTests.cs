/*
 * Drives each counter item's minigame from start to finish through simulated input. Open builds a
 * save with one item on the table and its first minigame situation marked, starts the day and
 * collects the coins. It then right-clicks the item and steps one frame so the round is spawned
 * under the minigame area, and returns the requested component from it. Each test plays its round
 * with CounterHand clicks and drags, HostInput presses or messages sent straight to components,
 * and advances time with Engine.Seconds so delayed effects fire. AssertWon is the shared success
 * check and must follow the winning move directly, because it reads the payout before waiting out
 * the close delay.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CounterMinigameTests : CounterTest
    {
        /// <summary>A day with this item on the table, its minigame open, and the round opened by a right click on it.</summary>
        static T Open<T>(int id) where T : Component
        {
            GameData save = CounterGame.SaveWith(id);
            // The situation is set on the save before StartDay, so the loaded day already carries
            // it when the item is clicked.
            save.MinigameSituations[0] = 1;
            StartDay(save);
            // Collecting the coins before the round starts matters for AssertWon, whose Single()
            // lookup of PayMoney must see only the round's payout.
            CounterDayScene.CollectCoins();
            // Button 1 is the right button. The frame after it lets the click be handled and the
            // round be instantiated before the area is searched.
            CounterHand.Click(TableItem(id), 1);
            Engine.Frame();
            // GetComponentInChildren includes the area itself, so asking for Transform returns the
            // area's own transform, which is enough for a test that only checks the spawned child.
            return Day.Minigames.MinigameArea.GetComponentInChildren<T>();
        }

        /// <summary>The round's success: the panel closes a second later, the item pays 10 and counts a minigame done.</summary>
        static void AssertWon()
        {
            // Statistics and payment are read at once. The panel hides and the spawned round is
            // destroyed only after a one-second delay, and 1.1 seconds leaves a tenth of margin.
            Assert.Equal(1, Day.Statistics.MinigamesComplated);
            Assert.Equal(10, Object.FindObjectsOfType<PayMoney>().Single().Amount);
            Engine.Seconds(1.1f);
            Assert.False(Day.Minigames.Panel.activeSelf);
            Assert.Equal(0, Day.Minigames.MinigameArea.transform.childCount);
        }

        /// <summary>Seeds the next Random.Range(0, 100) to fall below (or not below) the given chance.</summary>
        static void NextRoll(bool below, int chance)
        {
            // Tries seeds 0 to 999 in turn and keeps the first whose first Range(0, 100) draw
            // falls on the wanted side of chance; with chance 40 and below true, that draw must be
            // 0 to 39. First throws if no seed fits. The generator is then reset to that seed, so
            // the next draw in the game repeats the value that was found.
            int seed = Enumerable.Range(0, 1000).First(s => { Random.InitState(s); return Random.Range(0, 100) < chance == below; });
            Random.InitState(seed);
        }

        /// <summary>
        /// Each item id is paired with the prefab name of its round; Instantiate appends "(Clone)"
        /// to that name.
        /// </summary>
        [Theory]
        [InlineData(4, "BombMinigame")]
        [InlineData(5, "CleaningMinigame")]
        [InlineData(1, "PhoneMinigame")]
        [InlineData(2, "WalletMinigame")]
        [InlineData(0, "SignatureMinigame")]
        [InlineData(3, "SuitcaseMinigame")]
        public void ARightClickOnAnItemOpensItsRoundAndAnotherClosesIt(int id, string round)
        {
            Open<Transform>(id);
            Assert.True(Day.Minigames.Panel.activeSelf);
            Assert.Equal(round + "(Clone)", Day.Minigames.MinigameArea.transform.GetChild(0).name);
            // A short wait comes before the second right click on the same item, which must close
            // the panel and clear IsMinigameActive.
            Engine.Seconds(0.2f);
            CounterHand.Click(TableItem(id), 1);
            Engine.Frame();
            Assert.False(Day.Minigames.Panel.activeSelf);
            Assert.False(Day.Minigames.IsMinigameActive);
        }

        [Theory]
        [InlineData("code")]
        [InlineData("wires")]
        [InlineData("wrong wire")]
        public void TheBombOpensByItsCodeOrItsWiresAndAWrongWireEndsTheGame(string way)
        {
            BombMinigame bomb = Open<BombMinigame>(4);
            // Only buttons whose Number differs from the password entry at the same index need a
            // click, and Phase1 must stay false until the last one. If every button already
            // matches, the first button is clicked twice, so the phase still ends on a click.
            BombMinigameButton[] flips = bomb.Buttons.Where((b, i) => b.Number != bomb.Passwords[i]).ToArray();
            if (flips.Length == 0) flips = new[] { bomb.Buttons[0], bomb.Buttons[0] };
            for (int i = 0; i < flips.Length; i++)
            {
                Assert.False(bomb.Phase1);
                // Just before the final click the next roll is seeded against a chance of 40.
                // Below 40 (the wire ways) sends the solved code on to the bomb; not below (the
                // code way) wins at once.
                if (i == flips.Length - 1) NextRoll(way != "code", 40);
                CounterHand.Click(flips[i]);
            }
            Assert.True(bomb.Phase1);
            Engine.Seconds(0.6f);
            if (way == "code")
            {
                AssertWon();
                return;
            }
            Assert.True(bomb.Bomb.activeSelf);
            BombMinigameCable[] cables = bomb.GetComponentsInChildren<BombMinigameCable>();
            // Cables are found by their sprite colour and cut in the order of bomb.Colors. The
            // wrong-wire case cuts the same colours reversed, so its first cut is the last
            // expected colour.
            Color[] order = way == "wires" ? bomb.Colors : bomb.Colors.Reverse().ToArray();
            foreach (Color color in order)
                CounterHand.Click(cables.First(c => c.GetComponent<SpriteRenderer>().color == color));
            // Just over a second lets the result play out. The right order adds one SecurityScore
            // point and wins; the wrong one shows the game-over screen with its reason.
            Engine.Seconds(1.05f);
            if (way == "wires")
            {
                Assert.Equal(1, Day.Statistics.SecurityScore);
                AssertWon();
                return;
            }
            Assert.True(Day.GameOverScreen.activeSelf);
            Assert.Equal("The bomb went off.", Day.GameOverReason.text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ThePhoneBirdWinsAtTheFinishAndLosesOnAPipe(bool win)
        {
            PhoneMinigame game = Open<PhoneMinigame>(1);
            // One tap starts play, and the bird's Rigidbody2D stops being kinematic so physics
            // moves it.
            Tap();
            Assert.True(game.IsPlaying);
            Assert.False(game.Bird.GetComponent<Rigidbody2D>().isKinematic);
            string target = win ? "Finish" : "Pipe";
            // The collision is delivered by message with a Collision2D built between the named
            // child's collider and the bird's, so the outcome does not depend on where the bird
            // actually flies.
            game.Bird.SendMessage("OnCollisionEnter2D", new Collision2D(game.transform.Find(target).GetComponent<Collider2D>(), game.Bird.GetComponent<Collider2D>()));
            Assert.Equal(win ? "Phone Win" : "Phone Lose", game.Phone.GetComponent<Animator>().CurrentState);
            Engine.Seconds(1.05f);
            if (win) AssertWon();
            else
            {
                // A loss counts no minigame, yet the panel still closes after the same delays
                // AssertWon waits out.
                Assert.Equal(0, Day.Statistics.MinigamesComplated);
                Engine.Seconds(1.1f);
                Assert.False(Day.Minigames.Panel.activeSelf);
            }
        }

        [Fact]
        public void AClickWhileThePhoneRoundEndsDoesNotStartItAgain()
        {
            PhoneMinigame game = Open<PhoneMinigame>(1);
            Tap();
            // After a pipe ends play, a further tap must not set IsPlaying again while the round
            // is closing.
            game.Bird.SendMessage("OnCollisionEnter2D", new Collision2D(game.transform.Find("Pipe").GetComponent<Collider2D>(), game.Bird.GetComponent<Collider2D>()));
            Tap();
            Assert.False(game.IsPlaying);
        }

        /// <summary>
        /// A full left click: press and release, each followed by a frame so both the down and the
        /// up edge are seen.
        /// </summary>
        static void Tap()
        {
            HostInput.MouseButton(0, true);
            Engine.Frame();
            HostInput.MouseButton(0, false);
            Engine.Frame();
        }

        [Fact]
        public void TheWalletOpensAfterATurnAndItsShakes()
        {
            WalletMinigame game = Open<WalletMinigame>(2);
            // The number of clicks the wallet needs is not fixed, so up to five are made, stopping
            // once a minigame is counted. Each click waits half a second, and when the animator
            // reaches Finish Wallet, 0.6 more seconds let the finish complete.
            for (int i = 0; i < 5 && Day.Statistics.MinigamesComplated == 0; i++)
            {
                CounterHand.Click(game.Wallet.GetComponent<WalletMinigameInteract>());
                Engine.Seconds(0.5f);
                if (game.Wallet.GetComponent<Animator>().CurrentState == "Finish Wallet") Engine.Seconds(0.6f);
            }
            AssertWon();
        }

        [Fact]
        public void TheSpongeWipingEveryDirtCleansTheItem()
        {
            CleaningMinigame game = Open<CleaningMinigame>(5);
            // The sponge is dragged toward the first dirt and, while held, is brought into contact
            // with every dirt in turn. Only after all of them are met must the table item's
            // trigger report IsClean.
            Example.Hand.Drag(game.Sponge, game.dirts[0].transform.position, () =>
            {
                foreach (GameObject dirt in game.dirts) Example.Hand.Meet(game.Sponge.transform, dirt.transform);
            });
            Assert.True(TableItem(5).GetComponent<CleaningMinigameTrigger>().IsClean);
            AssertWon();
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheSignatureIsSignedWhenEveryMarkIsTraced()
        {
            SignatureMinigame game = Open<SignatureMinigame>(0);
            // Holding the left button must create exactly one pencil. Each mark of the chosen
            // signature then receives OnMouseOver through CounterHand.Next, one frame apiece.
            HostInput.MouseButton(0, true);
            Engine.Frame();
            Assert.Single(game.PencilsParent.GetComponentsInChildren<SignatureMinigamePencil>());
            foreach (SignatureMinigameMark mark in game.SelectedSignature.GetComponentsInChildren<SignatureMinigameMark>())
            {
                CounterHand.Next(() => mark.SendMessage("OnMouseOver"));
                Engine.Frame();
            }
            // Releasing after every mark is traced plays Signature Open and adds one security
            // point.
            HostInput.MouseButton(0, false);
            Assert.Equal("Signature Open", game.Page.GetComponent<Animator>().CurrentState);
            Assert.Equal(1, Day.Statistics.SecurityScore);
            AssertWon();
        }

        [Fact]
        public void SuitcaseStickersGoIntoTheAlbum()
        {
            SuitcaseMinigame game = Open<SuitcaseMinigame>(3);
            SuitcaseMinigameSticker[] stickers = game.StickerParents[0].GetComponentsInChildren<SuitcaseMinigameSticker>();
            // Ids are copied up front because a placed sticker is destroyed, which is why later
            // lookups skip stickers that compare equal to null.
            int[] ids = stickers.Select(s => s.Id).ToArray();
            // A drag six units to the left hits no area, and the sticker must survive it.
            CounterHand.Drag(stickers[0], stickers[0].transform.position + new Vector3(-6, 0, 0));
            Assert.NotNull(stickers[0]);
            // Each area of the first suitcase gets the first sticker still alive. Two stickers end
            // up in the album, every original id at least once, and one black-market point is
            // added.
            foreach (SuitcaseMinigameArea place in game.Suitcases[0].GetComponentsInChildren<SuitcaseMinigameArea>())
                CounterHand.Drag(stickers.First(s => s != null), place.transform.position);
            Assert.Equal(2, Day.Stickers.CollectedStickers.Sum());
            Assert.All(ids, id => Assert.True(Day.Stickers.CollectedStickers[id] > 0));
            Assert.Equal(1, Day.Statistics.BlackMarketScore);
            AssertWon();
        }
    }
}
