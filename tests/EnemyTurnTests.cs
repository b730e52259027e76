using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The end of the player's turn, the enemy's turn (T16) and the first-time hints (T23).
    public class EnemyTurnTests
    {
        static RockManager rock => Fixture.Get<RockManager>("GameManager");

        // From a fresh save to the player's first turn: the run's map, the katana, the draft.
        static Game FirstTurn()
        {
            var game = Fixture.Start();
            game.Wait(3);
            game.Execute("tap start");
            game.Wait(4);
            Fixture.ToFirstTurn(game);
            return game;
        }

        static void WaitForPlayer(Game game)
        {
            for (int i = 0; i < 40 && rock._turnStatus + rock._gameState != "Allystandby"; i++) game.Wait(0.5f);
            Assert.Equal("Allystandby", rock._turnStatus + rock._gameState);
        }

        static PawnController[] Pawns(int type)
        {
            return Game.Obj("Stage").GetComponentsInChildren<PawnController>().Where(p => p.characterType == type).ToArray();
        }

        static int Hand => Game.Obj("cardContainerAlly").transform.childCount;

        static string Hint => Fixture.Get<TMPro.TextMeshProUGUI>("Tutorial/text").text;

        [Fact]
        public void EndingTheTurnGivesTheEnemyATurnInWhichItsAIActsAndHandsItBack()
        {
            var game = FirstTurn();
            // The enemy's first unit landed and shook the others; they stay on the board.
            Assert.All(Game.Obj("Stage").GetComponentsInChildren<PawnController>(), p => Assert.InRange(p.transform.localPosition.z, -1, 1));
            // The player plays a card on the first lit tile: the deck holds one card, and the played one comes back to it.
            game.Execute("down cardContainerAlly/cardUI(Clone)");
            var tiles = Fixture.Get<RockTileMatrix>("TileManager");
            var p = Camera.main.WorldToScreenPoint(tiles.MatrixToPosition(tiles.getHighlightList()[0]));
            game.Execute($"drag cardContainerAlly/cardUI(Clone) {p.x} {p.y}");
            game.Execute("up cardContainerAlly/cardUI(Clone)");
            game.Wait(0.5f);
            int hand = Hand, turn = rock.turnCount;
            // Pressing the old turn-end button and releasing it without a click only cancels.
            game.Execute("down turnEnd");
            game.Execute("up turnEnd");
            game.Wait(0.5f);
            Assert.Equal("Ally", rock._turnStatus);

            game.Execute("tap turnEndButton");
            game.Wait(0.5f);
            Assert.Equal("Enemy", rock._turnStatus);
            Assert.Equal(-11, Fixture.Get<RectTransform>("turnCover/text").anchoredPosition.y);
            var enemies = Pawns(3);
            // The enemy's mana is exactly the cost of its first card: it still plays it.
            var slot = rock._nowDeck.GetComponent<CardSlot>();
            slot._mana = slot.transform.GetChild(0).GetComponent<Card>().requireMana;
            bool moved = false;
            for (int i = 0; i < 40 && rock._turnStatus == "Enemy"; i++)
            {
                game.Wait(0.5f);
                moved |= enemies.Any(p => !p.isMove);
            }
            WaitForPlayer(game);
            Assert.Empty(Engine.Exceptions);
            Assert.True(moved);
            Assert.All(enemies, p => Assert.Equal(0, p.GetComponent<AIController>().actionCount));
            Assert.Equal(0, slot._mana);
            // The played unit stands on a tile next to one of the enemy's pawns.
            var played = Pawns(3).Except(enemies).Single();
            Assert.Contains(enemies, p => Vector2.Distance(p.pawnMx, played.pawnMx) == 1);
            Assert.Equal(turn + 2, rock.turnCount);
            Assert.Equal(hand + 2, Hand);
            Assert.All(Game.Obj("Stage").GetComponentsInChildren<PawnController>(), p => Assert.True(p.isMove));
            Assert.Equal(60, Fixture.Get<RectTransform>("turnCover/text").anchoredPosition.y);
        }

        [Fact]
        public void EachHintIsTypedOnceIsSavedAndHides()
        {
            var game = FirstTurn();
            var save = Fixture.Get<SaveData>("GameManager");
            var text = Fixture.Get<LocalizeManager>("LocalizeManager");
            Assert.True(save.loadDataBool("isFirstBattle"));
            Assert.True(save.loadDataBool("isFirstCardTake"));
            Assert.False(save.loadDataBool("isFirstPawnGrab"));
            game.Wait(1);
            Assert.Equal(text.GetText(17), Hint);
            game.Wait(6);
            Assert.False(Game.Obj("Tutorial").activeSelf);
            rock.CheckTutorial("isFirstCardTake");
            Assert.False(Game.Obj("Tutorial").activeSelf);

            // The next player turn is the fourth: its hint, then the one it chains to.
            game.Execute("tap turnEndButton");
            game.Wait(1);
            WaitForPlayer(game);
            game.Wait(1);
            Assert.Equal(text.GetText(20), Hint);
            Assert.True(save.loadDataBool("isFirstPawnGrab"));
            game.Wait(4);
            Assert.Equal(text.GetText(21), Hint);
            game.Wait(6);
            Assert.False(Game.Obj("Tutorial").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
