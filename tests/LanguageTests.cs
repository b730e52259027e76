/*
 * Boots the Title with a save directory and a system language name, then compares the
 * TextMeshProUGUI texts on screen with the localization sheet and with card_sheet, which Cards
 * loads from Resources on each call. The tests cover a saved language that outlasts the system one
 * across reboots, a fallback to English, sheet rows complete in every language, the hover guide,
 * and the gallery's layout of eligible cards.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LanguageTests
    {
        static string Text(string path) { return Game.Obj(path).GetComponent<TextMeshProUGUI>().text; }

        static card_sheet Cards() { return Resources.Load("Data/card_sheet") as card_sheet; }

        [Fact]
        public void ATappedLanguageIsSavedAndAppliesAfterTheReboot()
        {
            var dir = Fixture.NewSave();
            var game = Fixture.Start("Title", dir);
            game.Wait(3);
            Assert.Equal("START", Text("start"));
            // The tap saves "Ja" at once, but every text stays English until a reboot, and only
            // the restart warning reports the change.
            game.Execute("tap Ja");
            game.Wait(0.5f);
            // The tapped button is moved to z = 0.02; the comparison uses 4 decimal places.
            Assert.Equal(0.02f, Game.Obj("language/Ja").transform.localPosition.z, 4);
            Assert.True(Game.Obj("restartWarning").activeSelf);
            Assert.Equal("Restart the game to apply the change.", Text("restartWarning/text"));
            Assert.Equal("START", Text("start"));
            Assert.Equal("Ja", Fixture.Get<SaveData>("GameManager").loadDataByString("changeLanguage", null));

            // The saved language wins over the system one on every later boot.
            for (int boot = 0; boot < 2; boot++)
            {
                // "French" is passed as the system language, yet both boots must show Japanese;
                // the second boot shows that the saved choice is not consumed by the first.
                game = Fixture.Start("Title", dir, "French");
                game.Wait(3);
                Assert.Equal("スタート", Text("start"));
            }
            game.Execute("over selectedMaster/Fighter");
            // In Japanese the guide and the bag's card view draw on the JP columns: row 0 for the
            // Fighter and row 28 for the card the bag shows first.
            Assert.Equal(Cards().param[0].nameJP, Text("cardGuide/container/name"));
            game.Execute("tap bagButton");
            game.Wait(1.5f);
            Assert.Equal(Cards().param[28].nameJP, Text("selectCard/name"));
            Assert.Equal(Cards().param[28].skillTextJP, Text("selectCard/discription"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnUnhandledSystemLanguageShowsEnglish()
        {
            // "34" names no language the game handles, so English is shown.
            var game = Fixture.Start("Title", null, "34");
            game.Wait(1);
            Assert.Equal("START", Text("start"));
        }

        [Fact]
        public void EveryLabelAndHintIdHasTextInEachLanguage()
        {
            var game = Fixture.Start("Title", null, "German");
            game.Wait(1);
            var sheet = Fixture.Get<LocalizeManager>("LocalizeManager")._LS;
            // The true argument includes labels on inactive objects, so hidden screens are checked
            // too.
            var labels = Game.Obj("Canvas").GetComponentsInChildren<Localize>(true);
            Assert.Equal(sheet.param[0].De, Text("start"));
            // Range(16, 7) adds the hint ids 16 to 22. Each id is used as a row index, and the
            // row's own ID must match it, which keeps the sheet in ID order; all six language
            // columns must be non-empty.
            foreach (var id in labels.Select(l => l._ID).Concat(Enumerable.Range(16, 7)))
            {
                var row = sheet.param[id];
                Assert.Equal(id, row.ID);
                Assert.All(new[] { row.En, row.Ja, row.Ch1, row.Ch2, row.De, row.Fr }, t => Assert.False(string.IsNullOrEmpty(t)));
            }
        }

        [Fact]
        public void HoveringAPawnShowsItsGuideThatFollowsThePointer()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var guide = Game.Obj("cardGuide");
            game.Execute("over selectedMaster/Fighter");
            Assert.True(guide.activeSelf);
            Assert.Equal("Fighter", Text("cardGuide/container/name"));
            Assert.Equal(Cards().param[0].skillText, Text("cardGuide/container/discription"));
            var rect = guide.GetComponent<RectTransform>();
            game.Execute("move 100 100");
            var before = rect.anchoredPosition;
            // The pointer moves by (1000, 500) and the guide by (100, 50), one tenth of it; the
            // test pins that ratio.
            game.Execute("move 1100 600");
            Assert.Equal(new Vector2(100, 50), rect.anchoredPosition - before);
            game.Execute("out selectedMaster/Fighter");
            Assert.False(guide.activeSelf);

            // Hidden by the game, a hover refreshes nothing visible until the guide is enabled again.
            Fixture.Get<RockManager>("GameManager").guideFalseAndResume();
            game.Execute("over selectedMaster/Fighter");
            Assert.False(guide.activeSelf);
            game.Wait(1.1f);
            game.Execute("over selectedMaster/Fighter");
            Assert.True(guide.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheGalleryLaysOutOneCardPerEligibleCard()
        {
            var game = Fixture.Start();
            game.Wait(3);
            // The button is tapped twice before the gallery is read.
            game.Execute("tap allCardButton");
            game.Execute("tap allCardButton");
            var cards = Game.Obj("allCardView/contents").GetComponentsInChildren<CardUI>(true);
            var sheet = Cards().param;
            // Inactive cards are counted too. Every sheet row whose groupType is neither "none"
            // nor "ready" yields exactly one card, and a card's number is its row index in the
            // sheet.
            Assert.Equal(sheet.Count(p => p.groupType != "none" && p.groupType != "ready"), cards.Length);
            Assert.DoesNotContain(cards, c => sheet[c.cardNumber].groupType == "none" || sheet[c.cardNumber].groupType == "ready");
            // The twelfth card laid out must stand at (-850, -50).
            Assert.Equal(new Vector2(-850, -50), cards[11].GetComponent<RectTransform>().anchoredPosition);

            // A defender is drawn as a unit on baseCard alone, a buff on baseBuff alone with an
            // empty AP text.
            var unit = cards.First(c => sheet[c.cardNumber].buffType == "defender").transform;
            var spell = cards.First(c => sheet[c.cardNumber].buffType == "buff").transform;
            Assert.Equal(sheet[unit.GetComponent<CardUI>().cardNumber].name, unit.Find("name").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(sheet[unit.GetComponent<CardUI>().cardNumber].HP.ToString(), unit.Find("HP").GetComponent<TextMeshProUGUI>().text);
            Assert.True(unit.Find("baseCard").gameObject.activeSelf && !unit.Find("baseBuff").gameObject.activeSelf);
            Assert.True(spell.Find("baseBuff").gameObject.activeSelf && !spell.Find("baseCard").gameObject.activeSelf && !spell.Find("baseSpell").gameObject.activeSelf);
            Assert.Equal("", spell.Find("AP").GetComponent<TextMeshProUGUI>().text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
