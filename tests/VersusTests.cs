/*
 * Plays versus matches from the title through the Fixture harness. Match taps the versus button,
 * takes every draft card and returns on blue's first standby turn. Each test then sends input
 * commands at screen points and reads the results back from RockManager, the tile matrix and the
 * save. Blue is side 2 (Ally) and red side 3 (Enemy), both in characterType and in the tile
 * contents. The sign of the camera's y shows whose side is in view.
 */
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Versus mode (T20): the vsButton starts a match with both sides played by hand; the blue and
    // red turn buttons hand the turn over.
    public class VersusTests
    {
        static RockManager Rock { get { return Fixture.Get<RockManager>("GameManager"); } }
        static RockTileMatrix Tiles { get { return Fixture.Get<RockTileMatrix>("TileManager"); } }

        /// <summary>
        /// Formats with the invariant culture, so a locale that writes decimal commas cannot change
        /// the space-separated x y that the commands take.
        /// </summary>
        static string At(Vector3 world)
        {
            var p = Camera.main.WorldToScreenPoint(world);
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
        }

        /// <summary>
        /// GetComponentsInChildren skips inactive objects by default, so only active pawns under
        /// Stage are returned.
        /// </summary>
        static PawnController[] Pawns(int side) { return Game.Obj("Stage").GetComponentsInChildren<PawnController>().Where(p => p.characterType == side).ToArray(); }

        // From the title to blue's first turn, the draft picked.
        static Game Match()
        {
            var game = Fixture.Start();
            game.Wait(3);
            game.Execute("tap vsButton");
            game.Wait(5);
            // Each tap must take one card out of the container. A tap that removed none would keep
            // this loop running.
            while (Game.Obj("DraftCardContainer").transform.childCount > 0)
            {
                game.Execute("tap DraftCardContainer/cardUI(Clone)");
                game.Wait(1);
            }
            game.Wait(5);
            Assert.Equal("Ally", Rock._turnStatus);
            Assert.Equal("standby", Rock._gameState);
            return game;
        }

        [Fact]
        public void ACardPlayedOnRedsTurnBecomesARedPawnAndRedsButtonHandsTheTurnToBlue()
        {
            var game = Match();
            // The vsButton tap must also have stored didVsBannerTap, and no AIManager may be set
            // to AI, since both sides are played by hand.
            Assert.True(Rock.isMultiMode);
            Assert.True(Fixture.Get<SaveData>("GameManager").loadDataBool("didVsBannerTap"));
            Assert.All(Game.Obj("InfoWindow").GetComponentsInChildren<AIManager>(), a => Assert.False(a.isAI));

            // Blue's button hands the turn to red, which RockManager reports as Enemy.
            game.Execute("tap blueTurn");
            game.Wait(1);
            Assert.Equal("Enemy", Rock._turnStatus);
            Assert.True(Camera.main.transform.position.y > 0); // red's side of the board
            var slot = Rock._nowDeck.GetComponent<CardSlot>();
            // The first non-spell card is chosen so that playing it yields a pawn. Its position is
            // used as the touch point as it is, without the camera conversion that tiles get
            // through At.
            var card = Rock._nowDeck.GetComponentsInChildren<Card>().First(c => c.cardType != "spell");
            // Hand size and mana are read before the play so they can be checked as deltas
            // afterwards; for example, a 3-mana card must leave mana minus 3.
            int hand = slot.checkCardStock(), mana = slot._mana;
            var ui = card.transform.position;
            game.Execute(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", ui.x, ui.y));
            var mx = Tiles.getHighlightList()[0];
            game.Execute("release " + At(Game.Obj("3D/TileManager/" + Tiles.matrixToArray(mx) + "/top").transform.position));
            game.Wait(2);
            var pawn = Pawns(3).Single(p => p.pawnMx == mx);
            Assert.Equal(card.cardNumber, pawn._cardNumber);
            // The cell's content must read 3, red's side, matching the pawn found through
            // Pawns(3).
            Assert.Equal(3, Tiles.matrixToArrayContain(mx));
            Assert.Equal(hand - 1, slot.checkCardStock());
            Assert.Equal(mana - card.requireMana, slot._mana);

            // Red's master moves on red's turn: dragged to a lit tile off its own cell, it stands there.
            var red = Pawns(3).Single(p => p.isMaster);
            var from = red.pawnMx;
            // The new name gives the drag command an object name it can address.
            red.name = "red";
            game.Execute("touch " + At(red.transform.position));
            // The target must be lit, not the master's own cell, and empty (content 0), so the
            // drag is a real move.
            var to = Tiles.getHighlightList().First(m => m != from && Tiles.matrixToArrayContain(m) == 0);
            var tile = At(Game.Obj("3D/TileManager/" + Tiles.matrixToArray(to) + "/top").transform.position);
            game.Execute("drag red " + tile);
            game.Execute("release " + tile);
            game.Wait(1);
            Assert.Equal(to, red.pawnMx);
            Assert.Equal(3, Tiles.matrixToArrayContain(to));
            // The old cell must read 0, so the matrix must be cleared where the master left as
            // well as set where it arrived.
            Assert.Equal(0, Tiles.matrixToArrayContain(from));

            game.Execute("tap redTurn");
            game.Wait(1);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("Ally", Rock._turnStatus);
            Assert.Equal(2, Rock._turnType);
            Assert.True(Camera.main.transform.position.y < 0);
            Assert.True(Game.Obj("blueTurn").activeSelf);
            Assert.False(Game.Obj("redTurn").activeSelf);
        }

        // Blue's win keeps the run's count at 0, so the reward offer is drawn from grade 0.
        [Fact]
        public void AWinOffersThreeRewardsAndThePickReturnsToTheMenu()
        {
            var game = Match();
            // 100 damage to red's master settles the match for blue, and eight seconds pass before
            // the result is checked.
            Pawns(3).Single(p => p.isMaster).Damaged(100, Vector3.zero, "attack", null);
            game.Wait(8);
            Assert.Empty(Engine.Exceptions);
            // After this single win the saved winlose record must read 1,0.
            Assert.Equal("1,0", Fixture.Get<SaveData>("GameManager").loadDataByString("winlose", null));
            Assert.Equal(3, Game.Obj("rewardCardContainer").transform.childCount);
            game.Execute("tap rewardCardContainer/cardUI(Clone)");
            game.Wait(4);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("menu", Rock._gameState);
        }

        // A press that leaves the button before its release keeps the turn.
        [Fact]
        public void ATurnButtonPressDraggedOffKeepsTheTurn()
        {
            var game = Match();
            // Down, out and up on the same button stand for a press dragged off before release.
            game.Execute("down blueTurn");
            game.Execute("out blueTurn");
            game.Execute("up blueTurn");
            game.Wait(1);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("Ally", Rock._turnStatus);
            Assert.True(Game.Obj("blueTurn").activeSelf);
            Assert.True(Camera.main.transform.position.y < 0); // back on blue's side, not left centred
        }

        // A turn button pressed while the camera shakes cuts the shake short; the next hit shakes it again.
        [Fact]
        public void AShakeCutShortByATurnButtonLetsTheNextHitShake()
        {
            var game = Match();
            // A shake of strength 5 gets 0.1 seconds to run before the turn button cuts it short.
            Rock.ShakePosition(5);
            game.Wait(0.1f);
            game.Execute("down blueTurn");
            game.Execute("out blueTurn");
            game.Execute("up blueTurn");
            game.Wait(2);
            // After the cut, a new shake must move the camera's local x away from 0 within one
            // frame.
            Rock.ShakePosition(5);
            game.Execute("frames 1");
            Assert.NotEqual(0f, Camera.main.transform.localPosition.x);
        }
    }
}
