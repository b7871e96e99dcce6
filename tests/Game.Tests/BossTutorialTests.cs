// Boss fights (J28) and the tutorial with the intro cutscene (J29).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BossTutorialTests : GameTest
	{
		static int Health => PlayerPrefs.GetInt("currentHealth");

		/// <summary>Loads "boss" after a stage of <paramref name="biome"/>, fixes the draws, taps to start.</summary>
		void Boss(string biome, int seed)
		{
			PlayerPrefs.SetString("lastBiomeType", biome);
			PlayerPrefs.SetInt("currentHealth", 0);
			Application.LoadLevel("boss");
			Do("frames 1");
			UnityEngine.Random.InitState(seed);
			Do("wait 0.5");
		}

		[Fact]
		public void J28_EachBossHurtsThePlayerDiesAndOpensTheWayOut()
		{
			Start(null, ("currentLevel", 4), ("depth", 2), ("endure2", 1));
			Do("frames 2");
			string[] biomes = { "dungeonCell", "templeCell", "hedgeCell", "cellarCell", "caveCell", "catacombsCell", "ruinsCell2", "snowCell" };
			for (int b = 0; b < biomes.Length; b++)
			{
				string boss = Host.Scenes.BossNames[b];
				Boss(biomes[b], b);
				Assert.Equal(-1, PlayerPrefs.GetInt("lastSeed"));
				Assert.Equal(new[] { boss }, Find("Bosses").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
				// The arena is walled and floored in the stage's biome.
				string set = biomes[b].Replace("Cell", "").Replace("2", "");
				Assert.True(Find("Room/x4z8/rightWall_" + set) != null && Find("Room/x2z6/" + set + "Floor") != null);
				// The player walks in, the start trigger shuts the door and starts the fight, the text and the song.
				Do("tap 540 500", "wait 3.1");
				Assert.Equal("B", Find("bossText").GetComponent<Text>().text);
				Assert.Equal("bossSong", Find("musicManager").GetComponent<AudioSource>().clip.name);
				Assert.Equal(384, Find("bossBar(Clone)").transform.Find("bar").GetComponent<RectTransform>().sizeDelta.x, 1);
				Assert.True(Find("entranceDoor").GetComponent<Collider>().enabled && Find("exitDoor").GetComponent<Collider>().enabled);
				if (b == 0)
				{
					Do("press chest callEvent", "wait 0.5", "press chest callEvent");
					Assert.False(Find("chest").GetComponent<chestManager>().enabled);
				}
				for (int t = 0; t < 240 && Health == 5; t++) Do("wait 0.25");
				Assert.True(Health < 5, boss + " never hurt the player");
				// Back off to the entrance, out of reach, while the boss takes its hits.
				Do("swipe down", "wait 2", "press " + boss + " gotHit 100", "wait 2.5");
				Assert.Null(Find(boss));
				Assert.Equal(new[] { 1, 1, 5 }, new[] { "bossDead", "defeatedBoss", "depth" }.Select(k => PlayerPrefs.GetInt(k)));
				Assert.True(Find("fireworks0").GetComponent<ParticleSystem>().isPlaying);
				Assert.True(Find("beatBossText").GetComponent<Text>().enabled);
				Assert.False(Find("exitDoor").GetComponent<Collider>().enabled);
				Do("wait 1", "swipe down", "wait 2.5", "tap 540 500", "wait 1.5");
				Assert.Equal("experience", Application.loadedLevelName);
				Assert.Equal(0, PlayerPrefs.GetInt("bossDead"));
			}
			Assert.Equal(8, Log.Split("[services] achievement: beataboss").Length - 1);

			// A death in the arena: the revive panel offers the ad, which reloads the fight.
			Boss("snowCell", 0);
			Do("tap 540 500", "wait 1");
			for (int i = 0; i < 5; i++) Do("press Player gotHit", "wait 0.6");
			Do("wait 0.6");
			Assert.Equal("Watch ad to retry?", Find("reviveTitle").GetComponent<Text>().text);
			Assert.Contains("[services] event: dieBoss", Log);
			int loads = Log.Split("boss set").Length;
			Do("press reviveManager watchAdForRevive", "wait 1.5");
			Assert.Equal(loads + 1, Log.Split("boss set").Length);
			// Loaded again after a win, the room has no boss and its exit door is open.
			PlayerPrefs.SetInt("bossDead", 1);
			Boss("snowCell", 0);
			Assert.False(Find("exitDoor").GetComponent<Collider>().enabled);

			// The bosses that turn, placed facing dir 1, keep that facing as their fight starts. With no game services the
			// boss still dies, and the boss chest opened in the fight then gives nothing.
			PlayerPrefs.SetInt("bossDead", 0);
			Object.Destroy(Find("AndroidLeaderboard"));
			foreach (int b in new[] { 0, 3, 4, 6 })
			{
				Boss(biomes[b], b);
				GameObject boss = Find(Host.Scenes.BossNames[b]);
				foreach (MonoBehaviour m in boss.GetComponents<MonoBehaviour>()) m.GetType().GetField("dir")?.SetValue(m, 1);
				boss.transform.eulerAngles = new Vector3(0, 90, 0);
				Do("tap 540 500");
				for (int t = 0; t < 600 && Find("bossBar(Clone)") == null; t++) Do("frames 1");
				Do("frames 10");
				Assert.Equal(90, boss.transform.eulerAngles.y, 0.01);
			}
			Do("press chest callEvent", "wait 1", "press stoneStatue gotHit 100", "wait 2.5");
			Assert.Null(Find("stoneStatue"));
			var saved = Engine.Prefs.ToArray();
			Do("press chest callEvent");
			Assert.Equal(saved, Engine.Prefs.ToArray());
			Assert.DoesNotContain("Error", Log);
		}

		static string Prompt => Find("tutorialText").GetComponent<Text>().text;
		static weapon[] Weapons => Find("Player").GetComponent<weaponsManager>().weapons;

		[Fact]
		public void J29_TheIntroThenTheTutorialStepsInTheSystemLanguage()
		{
			// First launch: the intro's parts run their startScene (sound at 1 s, shake at 1.5 s, walk from 2 s, dialogue at 4 s).
			Start("French");
			Do("wait 1.2", "press menuManager playButtonPressed", "wait 1.1");
			Assert.Equal("creak", Find("introSounds").GetComponent<AudioSource>().lastOneShot.name);
			Do("wait 0.5");
			Assert.NotEqual(new Vector3(0, 1, -5), Find("Main Camera").transform.localPosition);
			Do("wait 1.6");
			Assert.True(Find("firstHb").transform.position.z < 2);
			Assert.Null(Find("bubble"));
			Do("wait 1");
			Assert.NotNull(Find("bubble"));
			Assert.Null(Find("menuEye"));
			Do("tap 540 300", "wait 1", "wait 2.6");
			Assert.Equal("tutorial", Application.loadedLevelName);
			Assert.Equal("Stage 1 - Dungeon", PlayerPrefs.GetString("lastLevelName"));

			// The way: a step per trigger, each prompt in French; the map prompt closes itself.
			Assert.Equal("Taper pour commencer.", Prompt);
			Do("tap 540 500", "wait 2");
			Assert.Equal("Glisser vers la\ngauche pour tourner.", Prompt);
			Do("swipe left", "wait 2");
			Assert.Equal("Glisser vers la\ndroite pour tourner.", Prompt);
			Do("swipe right", "wait 2.5");
			Assert.Equal("Taper pour prendre\nle cristal.", Prompt);
			Do("tap 540 500", "wait 0.3");
			Assert.Equal(1, PlayerPrefs.GetInt("crystalsFound"));
			Assert.StartsWith("Trouver tous les cristaux", Prompt);
			Do("wait 3.75");
			Assert.Equal("Glisser vers le bas\npour faire demi-tour.", Prompt);
			// The chest opens as the player reaches it and holds up weapon 0.
			Do("swipe down", "wait 4");
			Assert.Equal("Tap to open chest.", Prompt);
			Do("tap 540 500", "wait 0.5");
			Assert.Equal("Taper pour prendre l'arme.", Prompt);
			Assert.True(Weapons[0].@object.activeSelf);
			Do("tap 540 500", "wait 0.3");
			Assert.Equal("Glisser vers le bas\npour faire demi-tour.", Prompt);
			Do("swipe down", "wait 0.3", "swipe left", "wait 4");
			Assert.Null(Find("skeleton"));
			Assert.True(Health < 3);
			// The hammer chest holds up the Hammer; the player never drops below one heart here.
			Do("swipe right", "wait 2", "tap 540 500", "wait 0.3");
			Assert.Contains("Weapon type chosen: 2", Log);
			Assert.True(Weapons[2].@object.activeSelf);
			for (int i = 0; i < 3; i++) Do("press Player gotHit", "wait 0.6");
			Assert.Equal(1, Health);
			Do("swipe down", "wait 2.5");
			Assert.Equal("Taper pour sortir\ndu niveau.", Prompt);
			Do("tap 540 500", "wait 1.5");
			Assert.Equal("experience", Application.loadedLevelName);
			Assert.DoesNotContain("dieLevel", Log);

			// With the d-pad the trap trigger removes itself and the swipe prompts stay blank.
			PlayerPrefs.SetInt("dpadOption", 1);
			Application.LoadLevel("tutorial");
			Do("wait 0.5", "press tutorialManager startTutorial down");
			Assert.Null(Find("trigger_trap"));
			Assert.Equal("", Prompt);
			Assert.DoesNotContain("Error", Log);
		}
	}
}
