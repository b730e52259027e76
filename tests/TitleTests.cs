/*
 * Boots the title scene through the Fixture harness and checks two things. On a first boot the
 * game must reach the menu with its coin and object pools filled. A quit must rewrite the saved
 * scene and game state, and the coin count must carry into a second Start on the same save.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        [Fact]
        public void TitleBootsToTheMenuWithPoolsAndButtons()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var rock = Fixture.Get<RockManager>("GameManager");
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("menu", rock._gameState);
            Assert.True(rock._mainMenuUI.gameObject.activeInHierarchy);
            Assert.True(rock._bagButton.activeInHierarchy);
            // The coin stock must hold exactly 400 children, so any change to that pool's size
            // fails here.
            Assert.Equal(400, Game.Obj("coinStock").transform.childCount);
            Assert.True(Game.Obj("objectPoolContainer").transform.childCount > 0);
        }

        [Fact]
        public void QuitSavesTheMenuStateAndCoinsForTheNextBoot()
        {
            var save = Fixture.NewSave();
            var game = Fixture.Start("Title", save);
            game.Wait(1);
            var saveData = Fixture.Get<SaveData>("GameManager");
            // Adds 250 coins (second argument false) and sets SceneName to Map, so the quit has a
            // non-menu value to overwrite.
            Fixture.Get<RockManager>("GameManager").popCoinUI(250, false);
            saveData.saveData("SceneName", "Map");
            game.Execute("quit");
            Assert.Equal("mainMenu", saveData.loadDataByString("SceneName", null));
            Assert.Equal("menu", saveData.loadDataByString("globalGameState", null));

            // Passing the same save object into Start again is what carries the quit's stored
            // values into this second boot.
            game = Fixture.Start("Title", save);
            game.Wait(1);
            Assert.Equal("250", Game.Obj("coinUI/text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("menu", Fixture.Get<RockManager>("GameManager")._gameState);
        }
    }
}
