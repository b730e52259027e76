using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The debug buttons (T29) and the achievements the game reports (T22).
    public class DebugTests
    {
        // The enemy stands in its row, the ally on a free edge cell; both cells are marked for their side.
        [Fact]
        public void TheSpawnButtonsPutPawnsOnTheBoardAndExplosionRemovesTheEnemy()
        {
            var game = Fixture.Start();
            game.Wait(3);
            game.Execute("tap generate");
            game.Execute("tap allyGenerate");
            game.Wait(2);
            var tiles = Fixture.Get<RockTileMatrix>("TileManager");
            var enemy = Fixture.Get<PawnController>("enemyPawn");
            var ally = Game.Obj("Stage").GetComponentsInChildren<PawnController>().Single(p => p.characterType == 2);
            Assert.Equal(3, enemy.characterType);
            Assert.Equal(1, enemy.pawnMx.y);
            Assert.Equal(3, tiles.matrixToArrayContain(enemy.pawnMx));
            Assert.Equal(2, tiles.matrixToArrayContain(ally.pawnMx));
            Assert.Equal((Vector2)tiles.MatrixToPosition(ally.pawnMx), (Vector2)ally.transform.localPosition);

            game.Execute("tap explosion");
            Assert.Null(GameObject.Find("enemyPawn"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void DebugCoinAddsSavedCoinsAndResetCoinsSpendsThemAll()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var save = Fixture.Get<SaveData>("GameManager");
            game.Execute("tap debugCoin");
            Assert.Equal(10000, save.loadDataInt("coinCount", 0));
            Assert.Equal("10000", Game.Obj("coinUI/text").GetComponent<TMPro.TextMeshProUGUI>().text);
            game.Execute("tap resetCoins");
            Assert.Equal(0, save.loadDataInt("coinCount", -1));
        }

        // Steam is not signed in, yet the checks call SteamUserStats directly, so the stats reach it.
        [Fact]
        public void TheHundredThousandthCoinReachesTheSteamStat()
        {
            Fixture.Logging(log =>
            {
                var game = Fixture.Start();
                game.Wait(3);
                Assert.Contains("Steamの初期化失敗", log);
                for (int i = 0; i < 9; i++) game.Execute("tap debugCoin");
                Assert.DoesNotContain(log, l => l.StartsWith("[Steamworks]"));
                game.Execute("tap debugCoin");
                Assert.Equal(new[] { "[Steamworks] SetStat totalCoinCount 1", "[Steamworks] StoreStats" }, log.Where(l => l.StartsWith("[Steamworks]")));

                // The test button's fixed 10 passes the first damage threshold only.
                log.Clear();
                game.Execute("tap damage10");
                Assert.Equal(new[] { "[Steamworks] SetStat damage10 1", "[Steamworks] StoreStats" }, log.Where(l => l.StartsWith("[Steamworks]")));
            });
        }
    }
}
