/*
 * Covers the title menu's settings and buttons: the camera flying to the settings panel and back,
 * the volume knobs, the resolution dial, fullscreen, the power switch, the manual, speed, debug,
 * language, abandoning a run, board size and Organize. Most tests start the Title scene, wait for
 * it and drive objects by name, then read what SaveData on GameManager stored. Every test ends by
 * checking that the engine recorded no exception.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The SaveData on GameManager, where every setting is stored.
        /// </summary>
        static SaveData Save() { return Fixture.Get<SaveData>("GameManager"); }

        /// <summary>
        /// Starts the title, waits 3 seconds, taps the settings button and waits 1 second for the
        /// camera to move.
        /// </summary>
        static Game OpenSettings()
        {
            var game = Fixture.Start();
            game.Wait(3);
            game.Execute("tap settingButton");
            game.Wait(1);
            return game;
        }

        [Fact]
        public void TheSettingsButtonFliesToThePanelsAndBack()
        {
            var game = OpenSettings();
            var cam = Game.Obj("Camera3D").transform;
            // Unity's Vector3 == allows a tiny tolerance, so small float drift in the camera move
            // still passes.
            Assert.True(new Vector3(-1.07f, -1.43f, -4.62f) == cam.position);
            Assert.Equal(0.3f, Game.Obj("audio").transform.localPosition.y, 3);
            // While the settings panel is open the start and bag buttons are hidden.
            Assert.False(Game.Obj("game_startButton").activeSelf);
            Assert.False(Game.Obj("bagButton").activeSelf);

            game.Execute("tap settingButton");
            game.Wait(1);
            Assert.True(new Vector3(0f, -2.6f, -2.5f) == cam.position);
            Assert.Equal(1.3f, Game.Obj("audio").transform.localPosition.y, 3);
            Assert.True(Game.Obj("game_startButton").activeSelf);
            Assert.True(Game.Obj("bagButton").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void VolumeKnobsStopAtTheirLimitsAndSaveOnRelease()
        {
            var game = OpenSettings();
            var rock = Fixture.Get<RockManager>("GameManager");
            game.Execute("down BGM");
            // Dragging to the left end stops the knob at x 0.3 and the volume at 0; to the right
            // end it stops at -0.3 and volume 1.
            game.Execute("drag BGM 100 600");
            Assert.Equal(0.3f, Game.Obj("BGM").transform.localPosition.x, 4);
            Assert.Equal(0f, Fixture.Get<SoundManager>("BGMmanager").masterVolume, 4);
            game.Execute("drag BGM 1800 600");
            game.Execute("up BGM");
            Assert.Equal(-0.3f, Game.Obj("BGM").transform.localPosition.x, 4);
            // The volume is saved when the knob is let go.
            Assert.Equal(1f, Save().loadDataFloat("MasterBGMvolume", -1f));

            // A tap without a drag keeps the volume where the knob is.
            game.Execute("tap SE");
            Assert.Equal(1f, rock.MasterSEvolume);
            game.Execute("down SE");
            game.Execute("drag SE 100 600");
            game.Execute("up SE");
            // The SE knob, dragged to its left end, saves 0.
            Assert.Equal(0f, Save().loadDataFloat("MasterSEvolume", -1f), 4);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDialSavesTheResolutionAndTheButtonTogglesFullscreen()
        {
            var game = OpenSettings();
            game.Execute("down dial");
            // Dragging the dial to 1700,1000 gives 1600 by 900 and turns the dial to 65 degrees; a
            // new resolution shows the restart warning.
            game.Execute("drag dial 1700 1000");
            game.Execute("up dial");
            Assert.Equal(1600, Save().loadDataInt("screenWidth", 0));
            Assert.Equal(900, Save().loadDataInt("screenHeight", 0));
            Assert.Equal(65f, Game.Obj("dial").transform.localEulerAngles.y, 3);
            Assert.True(Game.Obj("restartWarning").activeSelf);

            // Each tap flips fullscreen and saves the new value.
            game.Execute("tap fullScreenButton");
            Assert.True(Save().loadDataBool("fullscreen"));
            Assert.True(Screen.fullScreen);
            game.Execute("tap fullScreenButton");
            Assert.False(Save().loadDataBool("fullscreen"));
            Assert.False(Screen.fullScreen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ThePowerSwitchClosesTheTitleAndQuits()
        {
            var game = OpenSettings();
            // The state is set to map first, so the menu value read later must come from the quit.
            Save().saveData("globalGameState", "map");
            game.Execute("tap powerSwitch");
            Assert.True(Game.Obj("switchOFF").activeSelf);
            Assert.False(Game.Obj("switchON").activeSelf);
            // The quit is only asked for after a second, once the title cover has come down.
            Assert.False(Engine.QuitRequested);
            game.Wait(1);
            Assert.True(Engine.QuitRequested);
            Assert.Equal(0f, Game.Obj("titleCover").GetComponent<RectTransform>().anchoredPosition.y);
            // OnApplicationQuit saved the menu state.
            Assert.Equal("menu", Save().loadDataByString("globalGameState", null));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheManualOpensTurnsScrollsAndCloses()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var manual = Game.Obj("instructionManual").transform;
            var content = Game.Obj("manualContent").transform;
            game.Execute("tap instructionManual");
            game.Wait(0.5f);
            Assert.True(Game.Obj("scrollBar").activeSelf);
            Assert.True(new Vector3(0f, 0.45f, -0.47f) == manual.localPosition);
            Assert.True(manual.GetComponent<Animation>().isPlaying);

            // Dragging the bar scrolls the content: 640 gives 250 and 0 gives 1000.
            game.Execute("drag bar 960 640");
            Assert.Equal(250f, content.localPosition.y, 3);
            game.Execute("drag bar 960 0");
            Assert.Equal(1000f, content.localPosition.y, 3);
            // On a canvas scaled by half (a 960x540 window), the same canvas point is half as far.
            Game.Obj("Canvas").transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            // The drag point is measured in canvas units, so at half scale 480,320 scrolls the
            // same as 960,640.
            game.Execute("drag bar 480 320");
            Assert.Equal(250f, content.localPosition.y, 3);

            game.Execute("tap page1");
            game.Wait(0.5f);
            Assert.True(new Vector3(-0.948f, -0.07f, -0.6f) == manual.position);
            game.Execute("tap page2");
            game.Execute("tap closeManual");
            game.Wait(1);
            Assert.False(Game.Obj("scrollBar").activeSelf);
            Assert.True(new Vector3(0.453f, 0.41f, -0.042f) == manual.localPosition);
            // Closing the manual scrolls the content back to the top.
            Assert.Equal(0f, content.localPosition.y, 3);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SpeedDebugAndLanguageButtonsSaveTheirValues()
        {
            var game = Fixture.Start();
            game.Wait(3);
            var sprite = Game.Obj("speed/sprite").GetComponent<UISprite>();
            game.Execute("tap speed");
            // Fast speed runs time at 1.6 and saves 2; a second tap returns to 1.
            Assert.Equal(1.6f, Time.timeScale);
            Assert.Equal("xspeed", sprite.spriteName);
            Assert.Equal(2, Save().loadDataInt("gameSpeed", 0));
            game.Execute("tap speed");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("normalSpeed", sprite.spriteName);

            game.Execute("tap debug");
            Assert.True(Save().loadDataBool("DebugMode"));
            // Debug mode tints its button red and is saved; a second tap turns it off.
            Assert.Equal(new Color(1f, 0.5f, 0.5f, 1f), Game.Obj("debug/sprite").GetComponent<UISprite>().color);
            game.Execute("tap debug");
            Assert.False(Save().loadDataBool("DebugMode"));

            Save().saveData("language", "Ja");
            // Resetting the language deletes the key, so the default comes back.
            game.Execute("tap resetLanguage");
            Assert.Equal("none", Save().loadDataByString("language", "none"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AbandonRunOnTheMenuResetsTheSavedRun()
        {
            var save = Fixture.NewSave();
            // The first start writes the run into the save, and the second boots from it with a
            // run in progress.
            Fixture.Start("Title", save);
            Save().saveDataInt("gameBattleCount", 2);
            Save().saveData("globalGameState", "resumeToMenu");
            Save().saveData("SceneName", "mainMenu");
            var game = Fixture.Start("Title", save);
            game.Wait(3);
            game.Execute("tap abandon_button");
            // Abandoning sets the battle count back to 0, in memory and in the save, and the state
            // to menu.
            Assert.Equal(0, Fixture.Get<RockManager>("GameManager").gameBattleCount);
            Assert.Equal(0, Save().loadDataInt("gameBattleCount", -1));
            Assert.Equal("menu", Save().loadDataByString("globalGameState", null));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheMapButtonCyclesTheBoardSizeUpToFiveByFourAndBack()
        {
            var game = Fixture.Start();
            game.Wait(1);
            // From 6 the map button goes to 7, a 5 by 4 board of 20 tiles; from 7 it goes back to
            // 3, a 3 by 3 board of 9.
            Save().saveDataInt("tileBlocks", 6);
            game.Execute("tap map");
            game.Wait(1);
            Assert.Equal(7, Save().loadDataInt("tileBlocks", 0));
            Assert.Equal(20, Game.Obj("TileManager").transform.childCount);
            game.Execute("tap map");
            game.Wait(1);
            Assert.Equal(3, Save().loadDataInt("tileBlocks", 0));
            Assert.Equal(9, Game.Obj("TileManager").transform.childCount);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheOrganizeButtonSavesTheSceneAndLoadsOrganize()
        {
            var game = Fixture.Start();
            game.Wait(1);
            game.Execute("tap organizeButton");
            game.Wait(0.5f);
            Assert.Equal("Organize", game.Scene);
            // The title's scene name is stored as PreviousScene, so Organize can return to it.
            Assert.Equal("Title", Save().loadDataByString("PreviousScene", null));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
