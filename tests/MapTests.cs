/*
 * Drives the Map scene and checks what it writes to the save held on the 3D object: the tile
 * appearance flags, the tile matrix, each room's deck and the selected room. The first test
 * compares the saved arrays with the room controllers under TileMatrix, then taps pawns and the
 * battle button. The second test goes to Organize and back, then compares the raised tiles and the
 * saved matrix. Each test waits after starting so the map can build before anything is read.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        /// <summary>
        /// Reads through the SaveData on the 3D object; the null default comes back when the key
        /// was never saved.
        /// </summary>
        static string Saved(string key) { return Fixture.Get<SaveData>("3D").loadDataByString(key, null); }

        // The tiles standing on the board (the others are sunk to z -3).
        static string[] Raised() { return Game.Obj("TileMatrix").transform.Cast<Transform>().Where(t => t.localPosition.z > -1).Select(t => t.name).ToArray(); }

        [Fact]
        public void AFreshMapSavesItsArraysAndGivesEachRoomADeck()
        {
            var game = Fixture.Start("Map");
            game.Wait(0.5f);
            var appear = Saved("mapAppearArrays").Split('#');
            var rooms = Game.Obj("TileMatrix").GetComponentsInChildren<RoomUIcontroller>().OrderBy(r => r.roomNumber).ToArray();
            // The appearance string has 24 flags split on '#', one per tile, and a "1" marks a
            // tile with a room, so the count of ones must match the number of room controllers.
            Assert.Equal(24, appear.Length);
            Assert.Equal(appear.Count(a => a == "1"), rooms.Length);
            Assert.Equal(string.Join("#", rooms.Select(r => r.roomDeckString)), Saved("roomDeckList"));
            // Tile names are 1-based numbers, so tile "5" reads flag index 4; every room must sit
            // on a tile flagged "1".
            Assert.All(rooms, r => Assert.Equal("1", appear[int.Parse(r.transform.parent.name) - 1]));

            var pawn = Game.Obj("3D").GetComponentsInChildren<DeckManager>().Last();
            // rooms is sorted by roomNumber, so indexing it with the pawn's roomNumber takes room
            // numbers to run 0, 1, 2 without gaps.
            Assert.Equal(rooms[pawn.roomNumber]._cardDeck[0], pawn.GetComponent<PawnController>()._cardNumber);
            game.Execute("tap " + pawn.name);
            Assert.Equal(pawn.roomNumber.ToString(), Saved("selectedRoomID"));
            Assert.Equal(pawn.name, Fixture.Get<UILabel>("popupDetail/name").text);
            // While the popup is open, another pawn's press is ignored.
            var other = Game.Obj("3D").GetComponentsInChildren<DeckManager>().First(d => d.roomNumber != pawn.roomNumber);
            // The tap command finds objects by name, so this pawn gets a name of its own.
            other.name = "other";
            game.Execute("tap other");
            Assert.Equal(pawn.roomNumber.ToString(), Saved("selectedRoomID"));
            // Inactive objects are searched too, so a second popup would be counted even if it
            // were hidden.
            Assert.Single(Game.Obj("3D").GetComponentsInChildren<Transform>(true), t => t.name == "popupDetail");
            game.Execute("tap battle");
            Assert.Equal("Battle", game.Scene);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ASecondVisitRestoresTheSameTiles()
        {
            var game = Fixture.Start("Map");
            game.Wait(0.5f);
            var tiles = Raised();
            var matrix = Saved("mapMatrixArrays");
            game.Execute("tap organizeButton");
            Assert.Equal("Organize", game.Scene);
            game.Wait(0.1f);
            game.Execute("tap cancel");
            Assert.Equal("Map", game.Scene);
            game.Wait(0.5f);
            // Names are compared in child order, so the same tiles must be raised, not just as
            // many.
            Assert.Equal(tiles, Raised());
            Assert.Equal(matrix, Saved("mapMatrixArrays"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
