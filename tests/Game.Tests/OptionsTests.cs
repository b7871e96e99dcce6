// Options side: options screen (J4), music and sound (J5), fades and the watchdog (J6), languages and credits (J7), platform services (J8).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class OptionsTests : GameTest
	{
		/// <summary>
		/// The music player's AudioSource, looked up fresh each time.
		/// </summary>
		static AudioSource Music => Find("musicManager").GetComponent<AudioSource>();
		static float Alpha(string name) => Find(name).GetComponent<Image>().color.a;
		static string TextOf(string name) => Find(name).GetComponent<Text>().text;
		/// <summary>
		/// Waits 1.5 seconds so the menu is ready, then 1.1 seconds for the options scene to load.
		/// </summary>
		void ToOptions() => Do("wait 1.5", "press menuManager loadOptions", "wait 1.1");
		/// <summary>
		/// A returning player skips the intro, so Play leads straight on toward "game".
		/// </summary>
		static readonly (string, int) Returning = ("firstTimePlaying", 1);

		/// <summary>From the menu, Play (a returning player at depth 0) until the first frame of "game".</summary>
		void ToGame()
		{
			Do("press menuManager playButtonPressed", "wait 2.5");
			// Polls up to 60 more frames for the scene change before asserting.
			for (int i = 0; i < 60 && Application.loadedLevelName != "game"; i++) Do("frames 1");
			Assert.Equal("game", Application.loadedLevelName);
		}

		[Fact]
		public void OptionsFlipTheSettingsAndGoBack()
		{
			Start(null, Returning);
			ToOptions();
			Assert.Equal("options", Application.loadedLevelName);
			Do("press optionsManager tvosSelect 1");
			Assert.Equal(0f, Music.volume);
			// Going by the asserted preferences, select 1 set musicOption to 1 (volume 0), 3
			// turned the d-pad on, 4 pressed twice leaves headbobOption at 0, and 6 returns to the
			// menu.
			Do("press optionsManager tvosSelect 3", "press optionsManager tvosSelect 4", "press optionsManager tvosSelect 4", "press optionsManager tvosSelect 6", "wait 1.1");
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Equal(0f, Music.volume);
			Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("musicOption"), PlayerPrefs.GetInt("dpadOption"), PlayerPrefs.GetInt("headbobOption")));
			Do("wait 1.5");
			ToGame();
			Do("frames 2");
			// With the d-pad on, the player has no playerControls, its dpadControls is enabled,
			// and a "dpad" object exists.
			Assert.Null(Find("Player").GetComponent<playerControls>());
			Assert.True(Find("Player").GetComponent<dpadControls>().enabled && Find("dpad") != null);
		}

		[Fact]
		public void MusicFollowsTheSceneAndTheOptions()
		{
			Start(null, Returning);
			Do("frames 2");
			Assert.True(Music.clip.name == "menuSong" && Music.loop && Music.isPlaying);
			Do("wait 1.5", "press menuManager loadOptions", "wait 0.5");
			// Half a second into the options load, the volume is partway through its dip.
			Assert.InRange(Music.volume, 0.3f, 0.6f);
			Do("wait 0.6", "press optionsManager tvosSelect 2", "press optionsManager tvosSelect 6", "wait 1.1");
			Assert.True(Music.volume == 1 && Music.isPlaying);
			// In the menu, menuManager's own AudioSource is turned off.
			Assert.False(Find("menuManager").GetComponent<AudioSource>().enabled);
			Do("wait 1.5");
			ToGame();
			// In the game the looping music stops; songs are then played as one-shots after a tap.
			Assert.False(Music.isPlaying);
			Assert.False(Find("Player").GetComponent<AudioSource>().enabled);
			Do("wait 1", "tap 540 300");
			Assert.StartsWith("gameSong", Music.lastOneShot.name);
			// A single game song plays again when its turn comes round.
			AudioClip song = Music.lastOneShot;
			// With a one-song list, two starts in a row must both choose that song.
			Find("musicManager").GetComponent<musicManager>().gameSongs = new[] { song };
			Do("press musicManager startNewGameSong", "press musicManager startNewGameSong");
			Assert.Same(song, Music.lastOneShot);
		}

		[Fact]
		public void FadesAndTheGameWatchdog()
		{
			Start(null, Returning);
			Do("frames 2");
			// The menu opens nearly black and is clear again after 1.1 seconds.
			Assert.True(Alpha("fader") > 0.9f);
			Do("wait 1.1");
			Assert.Equal(0f, Alpha("fader"));
			Do("press menuManager loadOptions", "wait 1");
			// Loading options fades to fully opaque first.
			Assert.True(Alpha("fader") > 0.99f);
			Do("wait 0.2", "press optionsManager tvosSelect 6", "wait 2.5");
			ToGame();
			// Disabling the maze manager must be undone within 3.1 seconds, which is what the
			// watchdog does.
			Find("mazeManager").SetActive(false);
			Do("wait 3.1");
			Assert.True(Find("mazeManager").activeSelf);
			Do("wait 3.5");
			// Splitting on '\n' means "Using Seed:" must begin a log line to be counted.
			Assert.Equal(3, Log.Split('\n').Count(l => l.StartsWith("Using Seed:")));
			Assert.Equal(0f, Alpha("fader"));
			GameObject canvas = Find("Canvas");
			canvas.BroadcastMessage("doDeathFade");
			Do("wait 0.6");
			// The death fade takes the blood layer to half and leaves the main fader clear.
			Assert.Equal((0.5f, 0f), (Alpha("bloodFader"), Alpha("fader")));
			canvas.BroadcastMessage("reverseDeathFade");
			Do("wait 0.6");
			Assert.Equal(0f, Alpha("bloodFader"));
			canvas.BroadcastMessage("hurtAnimation");
			// The hurt flash sets the blood layer to half at once, with no wait.
			Assert.Equal(0.5f, Alpha("bloodFader"));
			canvas.BroadcastMessage("fadeInAndOut");
			Do("wait 1");
			// fadeInAndOut is opaque after 1 second with the blood layer cleared, and clear again
			// after another 1.1 seconds.
			Assert.True(Alpha("fader") > 0.99f && Alpha("bloodFader") == 0);
			Do("wait 1.1");
			Assert.Equal(0f, Alpha("fader"));
		}

		[Fact]
		public void FrenchCreditsAndTheirPages()
		{
			Start("French", Returning);
			ToOptions();
			Assert.Contains("- Artistes -", TextOf("credits"));
			Assert.Equal("titleFrench", Find("title").GetComponent<Image>().sprite.name);
			Do("press pageManager nextPage", "wait 0.5");
			Assert.Equal("Page 2/2", TextOf("pageIndex"));
			Assert.True(Find("leftArrow").GetComponent<Image>().enabled && !Find("rightArrow").GetComponent<Image>().enabled);
			// Pages slide 1000 units each, so page 2 sits at -1000 and page 1 at 0.
			Assert.Equal(-1000f, Find("pages").transform.localPosition.x);
			Do("press pageManager previousPage", "wait 0.5");
			Assert.Equal("Page 1/2", TextOf("pageIndex"));
			Assert.Equal(0f, Find("pages").transform.localPosition.x);
			Do("press optionsManager tvosSelect 6", "wait 2.5");
			ToGame();
			// Each showLevel call moves the stage on: "Tundra" is shown as Stage 2 in its French
			// form.
			Do("wait 1", "press uiManager showLevel Tundra");
			Assert.Equal("Stage 2 - Toundra", TextOf("levelUI"));
			Do("press uiManager showLevel Corridor Z");
			// The next call shows Stage 3 and also saves 3 as currentLevel.
			Assert.Equal(("Stage 3 - Corridor", 3), (TextOf("levelUI"), PlayerPrefs.GetInt("currentLevel")));
		}

		[Fact]
		public void PlatformServicesAnswer()
		{
			Start();
			Do("frames 2");
			// Permission lines are picked out by their " / " separator, and their order must
			// match.
			string[] granted = Log.Split('\n').Where(l => l.Contains(" / ")).Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "android.permission.WRITE_EXTERNAL_STORAGE / PERMISSION_GRANTED", "android.permission.CHECK_LICENSE / PERMISSION_GRANTED", "android.permission.BILLING / PERMISSION_GRANTED" }, granted);
			Assert.Null(Find("TVOSController"));
			// The service method is called by its name as spelled on the object.
			Do("wait 1.5", "press achievementsButton pressedButton", "press playServices ConnectToPlaySertivce");
			Assert.Contains("[services] event: appLoaded", Log);
			Assert.Contains("[services] achievements shown", Log);
			Assert.Contains("Player Connected Event received", Log);
			Do("press menuManager loadOptions", "wait 1.1");
			Assert.Null(Find("TVOSController"));
			Do("press optionsManager tvosSelect 1", "press optionsManager tvosSelect 6", "wait 2.2", "press menuManager loadShop", "wait 1.1");
			Assert.Null(Find("TVOSController"));
			// In the shop, the shop's own music source is turned off.
			Assert.False(Find("shopMusic").GetComponent<AudioSource>().enabled);
			foreach (string name in new[] { "AndroidLeaderboard", "adManager", "iapManagerAndroid", "androidPost", "playServices" })
				Assert.NotNull(Find(name));
		}
	}
}
