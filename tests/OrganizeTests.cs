/*
 * Runs the Organize scene, where party pieces are dragged onto numbered circles under CircleStage.
 * Confirm saves the card numbers of the pieces in circle order under organizedPartyPawn and loads
 * the scene stored in PreviousScene; cancel loads that scene and saves nothing. The tests seed
 * these two keys with ES3 before the scene starts. Place builds a press, a move and a release out
 * of the host's touch commands.
 */
using System.Globalization;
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
            // The Game is created on the new save before the ES3 writes, and Start reuses that
            // save, so the scene reads the seeded keys.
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
            // Card 5 has no piece here, so circle 0 stays empty, and Footman and Ronin fill
            // circles 1 and 2.
            Assert.Null(Fixture.Get<Circle>("CircleStage/0").circleOrganizedPawn);
            var footman = Fixture.Get<Circle>("CircleStage/1").circleOrganizedPawn;
            Assert.Equal("Footman", footman.name);
            // A restored piece stands at the x of its circle.
            Assert.Equal(Game.Obj("CircleStage/1").transform.localPosition.x, footman.transform.localPosition.x);
            Assert.Equal("Ronin", Fixture.Get<Circle>("CircleStage/2").circleOrganizedPawn.name);

            game.Execute("tap confirm");
            Assert.Equal("Map", game.Scene);
            // Only pieces that stand in circles are saved, so "5,1,3" comes back as "1,3".
            Assert.Equal("1,3", Saved());
            Assert.Empty(Engine.Exceptions);
        }

        // A piece pressed, dragged to a circle and released there.
        static void Place(Game game, string piece, string circle)
        {
            game.Execute("touchat PartyStage/" + piece);
            // The piece is moved to the screen point of the circle's world position before
            // release.
            var p = Camera.main.WorldToScreenPoint(Game.Obj("CircleStage/" + circle).transform.position);
            // The invariant culture keeps a dot as the decimal mark, whatever the machine's
            // locale.
            game.Execute(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", p.x, p.y));
            game.Execute("releaseat CircleStage/" + circle);
        }

        static string In(string circle)
        {
            var p = Fixture.Get<Circle>("CircleStage/" + circle).circleOrganizedPawn;
            // Gives the name of the piece held by the circle, or null when the circle is empty.
            return p == null ? null : p.name;
        }

        // Five pieces placed from the first circle on; confirm goes back to Organize itself, which restores them.
        [Fact]
        public void PiecesPlacedInTheCirclesAreSavedInCircleOrderAndComeBackThere()
        {
            var save = Fixture.NewSave();
            new Game(save);
            // With PreviousScene set to Organize, confirm reloads Organize, which then restores
            // the saved pieces.
            ES3.Save("PreviousScene", "Organize");
            var game = Fixture.Start("Organize", save);
            game.Wait(0.1f);
            var pieces = new[] { "Footman", "Spearman", "Ronin", "Archer", "Shieldbearer" };
            for (int i = 0; i < pieces.Length; i++) Place(game, pieces[i], i.ToString());

            game.Execute("tap confirm");
            game.Wait(0.1f);
            Assert.Empty(Engine.Exceptions);
            // The card numbers follow circle order, 0 to 4.
            Assert.Equal("1,2,3,4,6", Saved());
            for (int i = 0; i < pieces.Length; i++)
            {
                Assert.Equal(pieces[i], In(i.ToString()));
                Assert.Equal(Game.Obj("CircleStage/" + i).transform.localPosition, Game.Obj("PartyStage/" + pieces[i]).transform.localPosition);
            }
        }

        // A piece put in a taken circle sends the former one home; moved on, it frees its circle; dropped off the circles, it goes home.
        [Fact]
        public void ACircleHoldsOnePieceAndAPieceOneCircle()
        {
            var game = StartOrganize();
            var footman = Fixture.Get<PawnController>("PartyStage/Footman");
            var spearman = Fixture.Get<PawnController>("PartyStage/Spearman");

            Place(game, "Spearman", "1");
            Assert.Equal("Spearman", In("1"));
            // Spearman takes circle 1, and Footman, who held it, goes back to his default
            // position.
            Assert.Equal(footman.defaultLocalPosition, footman.transform.localPosition);

            // Moving Spearman to circle 3 empties circle 1.
            Place(game, "Spearman", "3");
            Assert.Null(In("1"));
            Assert.Equal("Spearman", In("3"));

            game.Execute("touchat PartyStage/Spearman");
            // Released at screen point 5,5, away from every circle, Spearman leaves circle 3 and
            // returns home.
            game.Execute("move 5 5");
            game.Execute("release 5 5");
            Assert.Null(In("3"));
            Assert.Equal(spearman.defaultLocalPosition, spearman.transform.localPosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CancelLeavesTheSaveAsItWas()
        {
            var game = StartOrganize();
            game.Execute("tap cancel");
            Assert.Equal("Map", game.Scene);
            // Cancel keeps the seeded value as it was.
            Assert.Equal("5,1,3", Saved());
        }
    }
}
