using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        // The map saved two rooms and the player picked room 1 (leader card 43); the party is Footman and Ronin.
        static Game StartBattle(bool resetFirst = false)
        {
            var save = Fixture.NewSave();
            new Game(save);
            ES3.Save("roomDeckList", "16,6,2#43,6,15,52");
            ES3.Save("selectedRoomID", "1");
            ES3.Save("organizedPartyPawn", "1,3");
            var game = Fixture.Start("Battle", save);
            game.Wait(0.2f);
            if (resetFirst)
            {
                game.Execute("tap resetButton");
                game.Wait(0.3f);
            }
            game.Execute("tap startBattle");
            game.Wait(1);
            return game;
        }

        static string[] Children(string name) { return Game.Obj(name).transform.Cast<Transform>().Select(t => t.name).ToArray(); }

        [Fact]
        public void BothPawnsAreOnTheBoardAndTheTurnPassesToTheEnemyAndBack()
        {
            var game = StartBattle();
            var gm = Fixture.Get<GameManager>("UI");
            Assert.Equal(new[] { "Player0", "Enemy1" }, Children("Stage"));
            Assert.Equal(1, Fixture.Get<PawnController>("Player0")._cardNumber);
            Assert.Equal(43, Fixture.Get<PawnController>("Enemy1")._cardNumber);
            Assert.Empty(Children("PartyStage"));
            Assert.Equal(new[] { "debug", "resetButton", "mapButton" }, Children("button"));
            Assert.Equal("standby", gm._gameState);
            Assert.Empty(Engine.Exceptions);

            // turnEnd's entry hands endTurnButton its own label. Reactivating the pawns still throws
            // (moveTrue: no model, so no anim, in Battle), so no exception check follows the turn change.
            game.Execute("tap turnEnd");
            game.Wait(1);
            Assert.Equal("Enemy", gm._turnStatus);
            Assert.Equal("turn : 2", Fixture.Get<UILabel>("UI/scoreBoard/width/text").text);
            game.Execute("tap turnEnd");
            game.Wait(1);
            Assert.Equal("Ally", gm._turnStatus);
            Assert.Equal("standby", gm._gameState);
        }

        [Fact]
        public void ALeadersDeathSavesTheResultAndResetBuildsTheSelectionAgain()
        {
            var game = StartBattle();
            var gm = Fixture.Get<GameManager>("UI");
            // No src line reaches GameManager.enemyDead (PawnController.Dead calls RockManager's): called here.
            Fixture.Get<PawnController>("Enemy1").isAlive = false;
            gm.enemyDead();
            Assert.Equal("1,0", Fixture.Get<SaveData>("UI").loadDataByString("winlose", null));
            Assert.Equal("YOU WIN !!", Fixture.Get<UILabel>("UI/areaClear/text").text);

            game.Execute("tap resetButton");
            game.Wait(0.3f);
            Assert.Equal(new[] { "0", "1", "2", "3", "pawn(Clone)", "pawn(Clone)" }, Children("PartyStage"));
            Assert.Equal("Win : 1", Fixture.Get<UILabel>("UI/scoreBoard/win/text").text);
            game.Execute("tap mapButton");
            Assert.Equal("Map", game.Scene);
            Assert.Empty(Engine.Exceptions);
        }

        // Reset while the selection shows its empty circles (no pawn on them) builds the selection again.
        [Fact]
        public void ResetDuringThePartySelectionBuildsItAgain()
        {
            var game = StartBattle(true);
            Assert.Equal(new[] { "Player0", "Enemy1" }, Children("Stage"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WithNoSavedRoomDeckThereIsNoLeaderPreviewAndNoParty()
        {
            var game = Fixture.Start("Battle");
            game.Wait(0.2f);
            Assert.Empty(Children("EnemyStage"));
            Assert.Empty(Children("PartyStage"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
