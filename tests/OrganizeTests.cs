using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OrganizeTests
    {
        // Saved: Monk (an Ally card, which has no piece here), Footman and Ronin; Organize was opened from the Map.
        static Game StartOrganize()
        {
            var save = Fixture.NewSave();
            new Game(save);
            ES3.Save("organizedPartyPawn", "5,1,3");
            ES3.Save("PreviousScene", "Map");
            var game = Fixture.Start("Organize", save);
            game.Wait(0.1f);
            return game;
        }

        static string Saved() { return ES3.Load<string>("organizedPartyPawn", null); }

        [Fact]
        public void TheCirclesHoldTheSavedPiecesAndConfirmSavesThemAndReturns()
        {
            var game = StartOrganize();
            Assert.Null(Fixture.Get<Circle>("CircleStage/0").circleOrganizedPawn);
            var footman = Fixture.Get<Circle>("CircleStage/1").circleOrganizedPawn;
            Assert.Equal("Footman", footman.name);
            Assert.Equal(Game.Obj("CircleStage/1").transform.localPosition.x, footman.transform.localPosition.x);
            Assert.Equal("Ronin", Fixture.Get<Circle>("CircleStage/2").circleOrganizedPawn.name);

            game.Execute("tap confirm");
            Assert.Equal("Map", game.Scene);
            Assert.Equal("1,3", Saved());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CancelLeavesTheSaveAsItWas()
        {
            var game = StartOrganize();
            game.Execute("tap cancel");
            Assert.Equal("Map", game.Scene);
            Assert.Equal("5,1,3", Saved());
        }
    }
}
