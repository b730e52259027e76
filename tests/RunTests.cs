/*
 * Plays a run from the Title scene: start, the map view, resuming after a reboot, the katana that
 * starts a battle, the card draft and the first ally turn. StartRun waits for the title, taps
 * start and waits for the map. Saved reads a comma list from SaveData as items, and Draft keeps
 * tapping the first card until the draft container is empty. The tests check saved keys such as
 * enemyMasterList, gameBattleCount and battleRewardStock against what the scene builds.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // A run from the title: the map (T10), its resume (T11), the battle start and the draft (T12).
    public class RunTests
    {
        /// <summary>
        /// Waits 3 seconds for the title and 4 for the map; with a null save the fixture's own save
        /// is used.
        /// </summary>
        static Game StartRun(string save = null)
        {
            var game = Fixture.Start("Title", save);
            game.Wait(3);
            game.Execute("tap start");
            game.Wait(4);
            return game;
        }

        /// <summary>
        /// Loads the key as a string and splits it into its comma items.
        /// </summary>
        static List<string> Saved(string key)
        {
            var save = Fixture.Get<SaveData>("GameManager");
            return save.decomposeLoadData(save.loadDataByString(key, null));
        }

        // The first card of each draft pair is picked.
        static List<int> Draft(Game game)
        {
            var picks = new List<int>();
            // Each tap removes a pair from the container, and the loop stops when no card is left.
            while (Game.Obj("DraftCardContainer").transform.childCount > 0)
            {
                // Records the card number before the tap, since the tap consumes the card.
                picks.Add(Fixture.Get<CardUI>("DraftCardContainer/cardUI(Clone)").cardNumber);
                game.Execute("tap DraftCardContainer/cardUI(Clone)");
                game.Wait(1);
            }
            return picks;
        }

        /// <summary>
        /// Every PawnController under the container, at any depth.
        /// </summary>
        static IEnumerable<PawnController> Pawns(string container)
        {
            return Game.Obj(container).GetComponentsInChildren<PawnController>();
        }

        [Fact]
        public void StartingARunSavesEightOpponentsAndShowsTheMap()
        {
            StartRun();
            var rock = Fixture.Get<RockManager>("GameManager");
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("mapView", rock._gameState);
            var opponents = Saved("enemyMasterList");
            Assert.Equal(8, opponents.Count);
            // The last two opponents are always 49 and 50.
            Assert.Equal(new[] { "49", "50" }, opponents.Skip(6));
            Assert.Equal(3, Saved("battleRewardList").Count);
            Assert.Equal("resumeToMenu", Fixture.Get<SaveData>("GameManager").loadDataByString("globalGameState", null));
            Assert.True(rock._startButton.gameObject.activeSelf);
            Assert.True(Fixture.Get<MenuController>("GameManager").enableTap);
            // The katana must be on screen, between the bottom and the top, for a player to press
            // it.
            Assert.InRange(Camera.main.WorldToScreenPoint(Game.Obj("katanaContainer/katana1/katana").transform.position).y, 0, Screen.height);
            // The map shows 9 chips and 8 progress boxes, one per opponent.
            Assert.Equal(9, Game.Obj("chipContainer").transform.childCount);
            Assert.Equal(8, Game.Obj("progressContainer").transform.childCount);
            // The player's master, the boss and the first opponent.
            Assert.Equal(new[] { 0, 50, int.Parse(opponents[0]) }, Pawns("masterContainer").Select(p => p._cardNumber));
        }

        // A run is resumed only after a won battle; just before the boss, the boss is the opponent.
        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        [InlineData(7)]
        public void ARebootResumesTheMapAtTheSavedCount(int count)
        {
            var dir = Fixture.NewSave();
            // Starts a run so the save holds opponents, then overwrites the battle count and boots
            // again on the same save.
            StartRun(dir);
            var opponents = Saved("enemyMasterList");
            Fixture.Get<SaveData>("GameManager").saveDataInt("gameBattleCount", count);
            var game = Fixture.Start("Title", dir);
            game.Wait(4);
            var rock = Fixture.Get<RockManager>("GameManager");
            // With no battle won the boot returns to the menu, not the map.
            if (count == 0)
            {
                Assert.Equal("menu", rock._gameState);
                return;
            }
            Assert.Equal("mapView", rock._gameState);
            var boxes = Game.Obj("progressContainer").GetComponentsInChildren<UISprite>();
            // One filled box for each battle won.
            Assert.Equal(count, boxes.Count(b => b.spriteName.EndsWith("_fill")));
            var tiles = Fixture.Get<MenuController>("GameManager").tileVectorArray;
            var player = Pawns("masterContainer").Single(p => p.characterType == 2);
            // Both pieces move one tile per win from tile 8: for count 3 the player stands on tile
            // 5 and the opponent on tile 4.
            Assert.Equal((Vector2)tiles[8 - count], (Vector2)player.transform.localPosition);
            var opponent = Pawns("masterContainer").Last(p => p.characterType == 3);
            Assert.Equal(int.Parse(opponents[count]), opponent._cardNumber);
            Assert.Equal((Vector2)tiles[7 - count], (Vector2)opponent.transform.localPosition);

            game.Execute("touchat katanaContainer/katana1/katana");
            game.Execute("releaseat katanaContainer/katana1/katana");
            game.Wait(5);
            Assert.Empty(Engine.Exceptions);
            // Pressing and releasing the katana leads to a draft of two cards.
            Assert.Equal(2, Game.Obj("DraftCardContainer").transform.childCount);
        }

        [Fact]
        public void TheBattleStartReachesThePlayersTurnWithAHandAndBothMasters()
        {
            var game = StartRun();
            int opponent = int.Parse(Saved("enemyMasterList")[0]);
            game.Execute("touchat katanaContainer/katana1/katana");
            game.Execute("releaseat katanaContainer/katana1/katana");
            game.Wait(5);
            Draft(game);
            var rock = Fixture.Get<RockManager>("GameManager");
            // Waits up to 30 half-second steps, 15 seconds, until the turn is Ally and the state
            // standby.
            for (int i = 0; i < 30 && rock._turnStatus + rock._gameState != "Allystandby"; i++) game.Wait(0.5f);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("standby", rock._gameState);
            Assert.Equal("Ally", rock._turnStatus);
            Assert.False(rock._startButton.gameObject.activeSelf);
            // Without a saved board size the board has 16 tiles.
            Assert.Equal(16, Game.Obj("TileManager").transform.childCount);
            var masters = Pawns("Stage").Where(p => p.isMaster).ToList();
            Assert.Contains(masters, p => p.characterType == 2 && p._cardNumber == 0);
            Assert.Contains(masters, p => p.characterType == 3 && p._cardNumber == opponent);
            // The player starts with 3 cards in hand and 10 mana.
            Assert.Equal(3, Game.Obj("cardContainerAlly").transform.childCount);
            Assert.Equal(10, rock._nowDeck.GetComponent<CardSlot>()._mana);
        }

        // The saved rewards are not drafted but join the ally deck after the picks; the cards not
        // picked make the enemy deck; the board has the saved size (4: 3 by 4).
        [Fact]
        public void TheDraftsPicksAndTheRewardsMakeTheAllyDeck()
        {
            var dir = Fixture.NewSave();
            new Game(dir);
            // tileBlocks 4 gives a 3 by 4 board of 12 tiles, and the two reward cards 30 and 54
            // are stocked.
            ES3.Save("tileBlocks", 4);
            ES3.Save("battleRewardStock", "30,54");
            var game = StartRun(dir);
            game.Execute("tap startButton");
            game.Wait(3);
            // The dealt list is copied before the draft, because the draft rebuilds the ally deck
            // list.
            var dealt = new List<int>(Fixture.Get<CardManager>("cardContainerAlly")._deckList);
            var picks = Draft(game);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(4, picks.Count);
            // The ally deck is the four picks in order, then 30 and 54.
            Assert.Equal(picks.Concat(new[] { 30, 54 }), Fixture.Get<CardManager>("cardContainerAlly")._deckList);
            // Removing the rewards leaves the drafted cards, which must be exactly the picks plus
            // the enemy deck, compared after sorting.
            dealt.Remove(30);
            dealt.Remove(54);
            var enemyDeck = Fixture.Get<DraftManager>("DraftCardContainer").GetEnemyDeck();
            Assert.Equal(dealt.OrderBy(n => n), picks.Concat(enemyDeck).OrderBy(n => n));
            Assert.Equal(12, Game.Obj("TileManager").transform.childCount);
        }
    }
}
