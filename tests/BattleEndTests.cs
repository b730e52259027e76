/*
 * Plays a run's battle to its end through the game's own damage path, then checks what is saved,
 * what is shown and which scene follows. Battle boots the Title on a save directory, starts a run
 * and reaches the player's first turn; KillMaster then deals the blow that ends the fight. Rock
 * and Save read the GameManager's components afresh on every use, so they follow each reload that
 * Fixture.Start or the game itself performs. Each test waits long enough for the game's end
 * sequence to finish before it reads the save.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The end of a battle: a win and its reward (T17), a loss (T18), the 8th win (T19). A master dies
    // through PawnController's own damage path.
    public class BattleEndTests
    {
        /// <summary>
        /// Looked up again on each access, so a Title booted a second time is the one read, not a
        /// stale copy.
        /// </summary>
        static RockManager Rock { get { return Fixture.Get<RockManager>("GameManager"); } }
        static SaveData Save { get { return Fixture.Get<SaveData>("GameManager"); } }

        // A new run (or one resumed at the saved count) to the player's first turn.
        static Game Battle(string save, int count = 0)
        {
            var game = Fixture.Start("Title", save);
            game.Wait(3);
            game.Execute("tap start");
            game.Wait(4);
            // To resume at a later battle, the count is written into this save and a second Game
            // boots on the same directory to pick it up; for example, count 7 makes the next win
            // the eighth.
            if (count > 0)
            {
                Save.saveDataInt("gameBattleCount", count);
                game = Fixture.Start("Title", save);
                game.Wait(4);
            }
            Fixture.ToFirstTurn(game);
            return game;
        }

        static void KillMaster(int side)
        {
            // Side 2 is the player's master and 3 the enemy's, as the win and loss tests use them.
            // The 100 damage goes through Damaged, so the death runs the game's usual handling.
            // First throws if no master of that side is on the stage.
            Game.Obj("Stage").GetComponentsInChildren<PawnController>().First(p => p.isMaster && p.characterType == side)
                .Damaged(100, Vector3.zero, "attack", null);
        }

        [Fact]
        public void AWonBattleSavesTheCountersAndAPickedRewardJoinsTheSavedStock()
        {
            var game = Battle(Fixture.NewSave());
            // Read before the fight ends, so the map's next opponent can later be checked against
            // the list's second entry.
            var opponents = Save.decomposeLoadData(Save.loadDataByString("enemyMasterList", null));
            // A wounded master heals by 5.
            var master = Game.Obj("Stage").GetComponentsInChildren<PawnController>().First(p => p.isMaster && p.characterType == 2);
            // Whatever MasterHP reads after this small hit, the save must end up holding that
            // value plus 5.
            master.Damaged(2, Vector3.zero, "attack", null);
            game.Wait(1);
            Assert.True(Rock.MasterHP < 35);
            int hp = Rock.MasterHP;
            KillMaster(3);
            // Eight seconds lets the win sequence finish saving before the values are read.
            game.Wait(8);
            Assert.Empty(Engine.Exceptions);
            // The record is saved as "wins,losses".
            Assert.Equal("1,0", Save.loadDataByString("winlose", null));
            Assert.Equal(1, Save.loadDataInt("winCount", 0));
            Assert.Equal(1, Save.loadDataInt("gameBattleCount", 0));
            Assert.Equal(hp + 5, Save.loadDataInt("MasterHP", 0));
            Assert.Equal("battleToMenu", Save.loadDataByString("globalGameState", null));
            Assert.Equal(100, Save.loadDataInt("coinCount", 0));
            Assert.Equal(10, Game.Obj("coinContainer").transform.childCount);
            Assert.True(Game.Obj("katanaContainer_spot").activeInHierarchy);

            // The offer holds three cards, and the card tapped is the first clone found by that
            // name. Its number is in the stock deck before the tap and leaves it afterwards. On a
            // fresh save the saved reward stock then holds that number alone.
            var offer = Fixture.Get<CardManager>("rewardCardContainer");
            Assert.Equal(3, offer.transform.childCount);
            int picked = Fixture.Get<CardUI>("rewardCardContainer/cardUI(Clone)").cardNumber;
            Assert.Contains(picked, offer._stockDeck);
            game.Execute("tap rewardCardContainer/cardUI(Clone)");
            Assert.DoesNotContain(picked, offer._stockDeck);
            Assert.Equal(picked.ToString(), Save.loadDataByString("battleRewardStock", null));

            // The Title reloads on the map, the next opponent waiting.
            game.Wait(4);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("mapView", Rock._gameState);
            // The last enemy pawn under masterContainer is the opponent the map now shows.
            var opponent = Game.Obj("masterContainer").GetComponentsInChildren<PawnController>().Last(p => p.characterType == 3);
            Assert.Equal(int.Parse(opponents[1]), opponent._cardNumber);
        }

        // The saved rewards shown with the draft and again with the win's offer stand at the same place.
        [Fact]
        public void TheStockShownWithTheRewardsStandsWhereTheDraftShowedIt()
        {
            var dir = Fixture.NewSave();
            // A Game on this directory is created first so that ES3.Save writes the two stored
            // rewards into this save before Battle boots the Title on it.
            new Game(dir);
            ES3.Save("battleRewardStock", "30,54");
            var game = Battle(dir);
            var stock = Game.Obj("stock_background").GetComponent<RectTransform>();
            KillMaster(3);
            game.Wait(8);
            Assert.True(stock.gameObject.activeSelf);
            // The draft showed the stock at x = -700, and the win's offer must leave it at the
            // same x.
            Assert.Equal(-700f, stock.anchoredPosition.x);
        }

        // Both hands slide off their own edges (the ally's down, the enemy's up); the run is reset.
        [Fact]
        public void ALostBattleResetsTheRunAndReturnsToTheMenu()
        {
            var dir = Fixture.NewSave();
            new Game(dir);
            ES3.Save("battleRewardStock", "30,54");
            var game = Battle(dir);
            var decks = Game.Obj("InfoWindow").transform;
            KillMaster(2);
            // After 1.5 s child 0, the ally's hand, has passed y = -1000 and child 1, the enemy's,
            // has passed y = 1000.
            game.Wait(1.5f);
            Assert.True(decks.GetChild(0).localPosition.y < -1000);
            Assert.True(decks.GetChild(1).localPosition.y > 1000);
            // The default of -1 tells a stored 0 apart from a missing key.
            Assert.Equal(0, Save.loadDataInt("gameBattleCount", -1));
            Assert.Equal(1, Save.loadDataInt("loseCount", 0));
            Assert.Equal("0,1", Save.loadDataByString("winlose", null));
            Assert.Equal("menu", Save.loadDataByString("globalGameState", null));
            // Both lists are removed outright, so their reads fall back to the null default.
            Assert.Null(Save.loadDataByString("enemyMasterList", null));
            Assert.Null(Save.loadDataByString("battleRewardStock", null));

            game.Wait(4);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("menu", Rock._gameState);
            Assert.True(Rock._mainMenuUI.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheEighthWinReachesTheClearScreenAndItsButtonReturnsToTheMenu()
        {
            // A count of 7 makes this win the eighth.
            var game = Battle(Fixture.NewSave(), 7);
            KillMaster(3);
            // The clear sequence runs longer, hence 12 s; the clear screen then shows no reward
            // offer.
            game.Wait(12);
            Assert.Empty(Engine.Exceptions);
            Assert.Null(Save.loadDataByString("enemyMasterList", null));
            Assert.Equal(5000, Save.loadDataInt("coinCount", 0));
            Assert.Equal("ALL CLEAR!", Fixture.Get<TMPro.TextMeshProUGUI>("game_clear_text").text);
            Assert.Equal(0, Game.Obj("rewardCardContainer").transform.childCount);

            game.Execute("tap clear_backButton");
            game.Wait(3);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("menu", Rock._gameState);
        }
    }
}
