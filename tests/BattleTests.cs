using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        // Room 1 of the saved map is "43,6,15,52" (leader card 43); the saved party is Footman and Ronin.
        static Game StartBattle()
        {
            var save = Fixture.NewSave();
            new Game(save);
            ES3.Save("roomDeckList", "16,6,2#43,6,15,52");
            ES3.Save("selectedRoomID", "1");
            ES3.Save("organizedPartyPawn", "1,3");
            var game = Fixture.Start("Battle", save);
            game.Wait(0.2f);
            return game;
        }

        static PawnController Pawn(string name) { return Fixture.Get<PawnController>(name); }

        [Fact]
        public void TheBattleStartsWithBothPawnsOnTheBoardAndTheTurnPassesToTheEnemyAndBack()
        {
            var game = StartBattle();
            var gm = Fixture.Get<GameManager>("UI");
            Assert.Equal(43, Game.Obj("EnemyStage").GetComponentInChildren<PawnController>()._cardNumber);
            Assert.Equal(new[] { 1, 3 }, Game.Obj("PartyStage").GetComponentsInChildren<PawnController>().Select(p => p._cardNumber));

            game.Execute("tap startBattle");
            game.Wait(1);
            Assert.Equal(new[] { "Player0", "Enemy1" }, Game.Obj("Stage").transform.Cast<Transform>().Select(t => t.name));
            Assert.Equal(1, Pawn("Player0")._cardNumber);
            Assert.Equal(43, Pawn("Enemy1")._cardNumber);
            Assert.Equal(3, Game.Obj("UI").transform.Cast<Transform>().Count(t => t.GetComponent<ManaManager>() != null) + 1);
            Assert.Equal("standby", gm._gameState);

            var label = Fixture.Get<UILabel>("turnEnd/text");
            gm.endTurnButton(label);
            game.Wait(1);
            Assert.Equal("Enemy", gm._turnStatus);
            gm.endTurnButton(label);
            game.Wait(1);
            Assert.Equal("Ally", gm._turnStatus);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
