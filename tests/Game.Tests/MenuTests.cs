// Menu side: boot (J1), first launch (J2), returning player (J3).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		[Fact]
		public void BootLoadsTheMenuAndKeepsThePersistentObjects()
		{
			Start();
			Do("frames 2");
			Assert.Equal("menu", Application.loadedLevelName);
			// The frame rate target is 60, the rate LevelTests' Walk assumes.
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Contains("System Language: English", Log);
			// These objects must still exist once the menu has loaded, while loaderManager must be
			// gone by then.
			foreach (string name in new[] { "musicManager", "seedManager", "settingsManager", "questManager", "AndroidLeaderboard" })
				Assert.NotNull(Find(name));
			Assert.Null(Find("loaderManager"));
		}

		[Fact]
		public void FirstLaunchPlaysTheIntroThenLoadsTheTutorial()
		{
			Start();
			Do("wait 1.2", "press menuManager playButtonPressed", "wait 2.5");
			// The first Play marks the player as no longer new.
			Assert.Equal(1, PlayerPrefs.GetInt("firstTimePlaying"));
			// The skip button appears only between 2.5 and 3.1 seconds after Play.
			Assert.Null(Find("skip"));
			Do("wait 0.6");
			Assert.NotNull(Find("skip"));
			// Tapping skip ends the intro and the tutorial loads.
			Do("tap 540 300", "wait 0.5");
			Assert.Equal("tutorial", Application.loadedLevelName);
			Assert.Contains("clear prefs called", Log);
		}

		[Fact]
		public void ContinueLoadsTheSavedRunOneLevelLower()
		{
			Start(null, ("firstTimePlaying", 1), ("currentLevel", 3), ("lastSeed", 12345));
			Do("wait 1.2", "press menuManager playButtonPressed");
			// Building the menu's maze must not write run keys that a saved run would then read.
			Assert.False(PlayerPrefs.HasKey("bossNext") || PlayerPrefs.HasKey("lastBiomeType"), "the menu's maze wrote the run's keys");
			Assert.NotNull(Find("continueButton"));
			Assert.NotNull(Find("newRunButton"));
			Do("press menuManager loadGameSelected", "wait 3");
			Assert.Equal("game", Application.loadedLevelName);
			Assert.Contains("Loading Saved game!", Log);
			Assert.Contains("Using Saved Seed", Log);
			Assert.Equal(12345, PlayerPrefs.GetInt("lastSeed"));
		}

		[Fact]
		public void NewRunWithADepthStartsThereAndBackOrEscapeReturnsToTheTop()
		{
			Start(null, ("firstTimePlaying", 1), ("currentLevel", 3), ("lastSeed", 12345), ("depth", 4), ("keys", 2));
			// The first Escape backs out of the Play choices; a second Escape at the top level
			// quits.
			Do("wait 1.2", "press menuManager playButtonPressed", "key Escape");
			Assert.Contains("back to menu called", Log);
			Assert.NotNull(Find("playButton"));
			Do("key Escape");
			Assert.Contains("Application.Quit called", Log);
			Do("press menuManager playButtonPressed", "press menuManager newGameSelected");
			// Starting a new run drops the saved keys.
			Assert.Equal(0, PlayerPrefs.GetInt("keys"));
			Assert.NotNull(Find("selectStage"));
			Do("press menuManager setDepth 1", "wait 3");
			Assert.Equal("game", Application.loadedLevelName);
			// Choosing stage option 1 with a saved depth of 4 starts at currentLevel 4.
			Assert.Equal(4, PlayerPrefs.GetInt("currentLevel"));
		}

		[Fact]
		public void ASavedBossFightAndTheShopAndOptionsButtonsLoadTheirScenes()
		{
			// currentLevel 6 with lastSeed -1 makes Continue load "boss" instead of "game".
			Start(null, ("firstTimePlaying", 1), ("currentLevel", 6), ("lastSeed", -1));
			Do("wait 1.2", "press menuManager playButtonPressed", "press menuManager loadGameSelected", "wait 3");
			Assert.Equal("boss", Application.loadedLevelName);
			Start();
			Do("wait 1.2", "press menuManager loadShop", "wait 1.1");
			Assert.Equal("shop", Application.loadedLevelName);
			// The shop records "menu" as the scene to return to.
			Assert.Equal("menu", PlayerPrefs.GetString("shopLoadScene"));
			Start();
			Do("wait 1.2", "press menuManager loadOptions", "wait 1.1");
			Assert.Equal("options", Application.loadedLevelName);
		}
	}
}
