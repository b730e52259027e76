using System;
using System.IO;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // One game at a time: the engine is static, as Unity's is.
    static class Fixture
    {
        public static string NewSave()
        {
            var dir = Path.Combine(Path.GetTempPath(), "cardgame-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Game Start(string scene = "Title", string save = null, string lang = "English")
        {
            var game = new Game(save ?? NewSave(), lang);
            game.Load(scene);
            return game;
        }

        // From the map view to the player's first turn: the katana, the draft picks, then the enemy's opening turn.
        public static void ToFirstTurn(Game game)
        {
            game.Execute("touchat katanaContainer/katana1/katana");
            game.Execute("releaseat katanaContainer/katana1/katana");
            game.Wait(5);
            while (Game.Obj("DraftCardContainer").transform.childCount > 0)
            {
                game.Execute("tap DraftCardContainer/cardUI(Clone)");
                game.Wait(1);
            }
            var rock = Get<RockManager>("GameManager");
            for (int i = 0; i < 40 && rock._turnStatus + rock._gameState != "Allystandby"; i++) game.Wait(0.5f);
            Xunit.Assert.Equal("Allystandby", rock._turnStatus + rock._gameState);
        }

        // Runs body with every print and Debug.Log line collected in the list it is handed.
        public static void Logging(Action<System.Collections.Generic.List<string>> body)
        {
            var log = new System.Collections.Generic.List<string>();
            Action<string> add = log.Add;
            Debug.Logged += add;
            try { body(log); }
            finally { Debug.Logged -= add; }
        }

        public static T Get<T>(string name) where T : Component { return Game.Obj(name).GetComponent<T>(); }
    }
}
