/*
 * Checks SaveData on its own: values of each type written and read back, defaults for missing
 * keys, comma lists, and deleting one key or the whole save. Each test builds a fresh Game on a
 * new save and adds SaveData to a new GameManager object.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveDataTests
    {
        static SaveData NewSaveData()
        {
            // The Game is created on the new save before SaveData, so each test starts from an
            // empty save.
            new Game(Fixture.NewSave());
            return new GameObject("GameManager").AddComponent<SaveData>();
        }

        [Fact]
        public void ValuesRoundTripAndMissingKeysGiveTheDefault()
        {
            var save = NewSaveData();
            save.saveData("name", "benkei");
            save.saveDataInt("coinCount", 120);
            save.saveDataFloat("MasterBGMvolume", 0.25f);
            save.saveData("didVsBannerTap", true);

            Assert.Equal("benkei", save.loadDataByString("name", "0"));
            Assert.Equal(120, save.loadDataInt("coinCount", 0));
            Assert.Equal(0.25f, save.loadDataFloat("MasterBGMvolume", 1f));
            Assert.True(save.loadDataBool("didVsBannerTap"));
            // A missing key gives the default passed in, null included; a missing bool reads
            // false.
            Assert.Equal("0", save.loadDataByString("missing", "0"));
            Assert.Null(save.loadDataByString("missing", null));
            Assert.Equal(7, save.loadDataInt("missing", 7));
            Assert.False(save.loadDataBool("missing"));
        }

        [Fact]
        public void CommaListsSplitBackIntoTheirItems()
        {
            var save = NewSaveData();
            save.makeSaveData("winlose", new List<string> { "3", "1" });
            Assert.Equal("3,1", save.loadDataByString("winlose", null));
            // loadData splits a comma list back into its items, and a key never saved gives an
            // empty list.
            Assert.Equal(new List<string> { "3", "1" }, save.loadData("winlose"));
            Assert.Empty(save.loadData("never saved"));
            // makeSaveDataOnlyByInt joins the numbers with commas and returns the string.
            Assert.Equal("4,16,39", save.makeSaveDataOnlyByInt(new List<int> { 4, 16, 39 }));
        }

        [Fact]
        public void DeletedKeysAndFilesAreGone()
        {
            var save = NewSaveData();
            save.saveDataInt("gameBattleCount", 3);
            save.saveData("globalGameState", "resumeToMenu");
            // Deleting one key leaves the others; DeleteAllData then removes them as well.
            save.deleteKeyName("gameBattleCount");
            Assert.Equal(0, save.loadDataInt("gameBattleCount", 0));
            Assert.Equal("resumeToMenu", save.loadDataByString("globalGameState", null));
            save.DeleteAllData();
            Assert.Null(save.loadDataByString("globalGameState", null));
        }
    }
}
