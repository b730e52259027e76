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

        public static T Get<T>(string name) where T : Component { return Game.Obj(name).GetComponent<T>(); }
    }
}
