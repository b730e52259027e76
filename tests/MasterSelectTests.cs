/*
 * Opens the master selection from the bag on the title menu and checks the shown master, its
 * price, the coin display and the saved unlocks. RockManager's game state moves to masterSelect
 * when the bag opens and back to menu when it closes. Unlocking only spends coins when the balance
 * covers the price. The last test writes an unlock list, confirms, and boots again on the same
 * save to see the chosen master placed.
 */
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MasterSelectTests
    {
        /// <summary>
        /// Reads the TextMeshPro text of the named object.
        /// </summary>
        static string Text(string path) { return Game.Obj(path).GetComponent<TextMeshProUGUI>().text; }

        /// <summary>
        /// The coin UI's height on screen, used to tell whether the coin display is lowered or
        /// raised.
        /// </summary>
        static float CoinY() { return Game.Obj("coinUI").GetComponent<RectTransform>().anchoredPosition.y; }

        [Fact]
        public void TheBagOpensStepsThroughTheMastersAndCloses()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var rock = Fixture.Get<RockManager>("GameManager");
            game.Execute("tap bagButton");
            game.Wait(1.5f);
            Assert.Equal("masterSelect", rock._gameState);
            Assert.Equal("PRINCESS", Text("selectCard/name"));
            Assert.Equal("100", Text("lockButton/price"));
            // With the selection open the coin display is lowered to y -85; closing raises it to
            // 100.
            Assert.Equal(-85, CoinY());

            // The arrow key and the arrow button both step through the masters: one step right
            // from PRINCESS shows BENKEI, and two steps left from BENKEI show HANZO.
            game.Execute("key RightArrow");
            Assert.Equal("BENKEI", Text("selectCard/name"));
            Assert.Equal("350", Text("lockButton/price"));
            game.Execute("tap leftArrow");
            game.Execute("tap leftArrow");
            Assert.Equal("HANZO", Text("selectCard/name"));
            Assert.Equal("450", Text("lockButton/price"));

            game.Execute("tap dioramaBackButton");
            game.Wait(1.5f);
            Assert.False(rock._masterSelectView.gameObject.activeSelf);
            Assert.True(rock._bagButton.activeSelf);
            Assert.Equal("menu", rock._gameState);
            Assert.Equal(100, CoinY());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnUnlockSpendsEnoughCoinsAndTooFewChangeNothing()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var rock = Fixture.Get<RockManager>("GameManager");
            var save = Fixture.Get<SaveData>("GameManager");
            // Sets the balance to 400, so unlocking PRINCESS at 100 leaves 300.
            rock.popCoinUI(400, false);
            game.Execute("tap bagButton");
            game.Wait(1.5f);

            game.Execute("tap lockButton");
            Assert.Equal(300, save.loadDataInt("coinCount", 0));
            Assert.Equal("300", Text("coinUI/text"));
            // After the unlock the saved list reads "0,28".
            Assert.Equal("0,28", save.loadDataByString("masterUnlockList", null));
            Assert.True(Game.Obj("confirmButton").activeSelf);
            Assert.True(Game.Obj("lockBreak").activeSelf);
            // lockBreak is shown when the lock breaks and is gone one second later.
            game.Wait(1);
            Assert.False(Game.Obj("lockBreak").activeSelf);

            // BENKEI costs 350 and only 300 coins remain, so the coins, the unlock list and the
            // lock button all stay as they were, and the button is not turned.
            game.Execute("key RightArrow");
            game.Execute("tap lockButton");
            game.Wait(0.5f);
            Assert.Equal(300, rock.GetCoin());
            Assert.Equal(300, save.loadDataInt("coinCount", 0));
            Assert.Equal("0,28", save.loadDataByString("masterUnlockList", null));
            Assert.True(Game.Obj("lockButton").activeSelf);
            Assert.Equal(0, Game.Obj("lockButton").transform.localEulerAngles.z);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ConfirmingSavesTheMasterAndTheNextBootPlacesIt()
        {
            // A new save directory, so the second boot reads what this run saved.
            var dir = Fixture.NewSave();
            var game = Fixture.Start("Title", dir);
            game.Wait(3);
            // Writing the unlock list directly lets confirm accept the shown master without
            // paying.
            Fixture.Get<SaveData>("GameManager").saveData("masterUnlockList", "0,28");
            game.Execute("tap bagButton");
            game.Wait(1.5f);
            game.Execute("tap confirmButton");
            game.Wait(1.5f);
            var rock = Fixture.Get<RockManager>("GameManager");
            // Confirming saves master 28, and a single Princess object is placed under
            // selectedMaster.
            Assert.Equal(28, Fixture.Get<SaveData>("GameManager").loadDataInt("savedMasterPawn", 0));
            Assert.Equal("Princess", Game.Obj("selectedMaster").transform.GetChild(0).name);
            Assert.Equal(1, Game.Obj("selectedMaster").transform.childCount);
            Assert.False(rock._masterSelectView.gameObject.activeSelf);
            Assert.True(rock._bagButton.activeSelf);
            Assert.Empty(Engine.Exceptions);

            // The second boot uses the same save and places Princess again from the saved value.
            game = Fixture.Start("Title", dir);
            game.Wait(1);
            Assert.Equal("Princess", Game.Obj("selectedMaster").transform.GetChild(0).name);
        }
    }
}
