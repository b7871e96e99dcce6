// Loot in a level ("game"): chests, keys, jail and prisoners (J22), quests (J23), the toad room and the bunny (J26),
// the survival room (J27).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LootTests : GameTest
	{
		/// <summary>
		/// Returns only components whose GameObject is active in the hierarchy, so objects switched
		/// off in the scene are left out of every count and Single() the tests make.
		/// </summary>
		static T[] All<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
		/// <summary>
		/// Unity appends "(Clone)" to the name of every instantiated object, so Clones("coin")
		/// matches coins that were spawned and skips any object named plainly "coin".
		/// </summary>
		static GameObject[] Clones(string name) => All<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();
		static string Text(string name) => Find(name).GetComponent<Text>().text;
		static Transform Player => Find("Player").transform;
		/// <summary>
		/// Compares only x and z, each within d, so height is ignored and the area checked is a
		/// square of side 2d. A coin resting at y -0.95 beside a chest still counts as near it.
		/// </summary>
		static bool Near(GameObject a, Vector3 b, float d) => Mathf.Abs(a.transform.position.x - b.x) < d && Mathf.Abs(a.transform.position.z - b.z) < d;

		/// <summary>Opens every chest as a tap in reach does; returns them.</summary>
		chestManager[] OpenChests()
		{
			chestManager[] chests = All<chestManager>();
			// Waiting 2.5 seconds after all the messages lets the lids open and the thrown loot
			// land before callers assert on it.
			foreach (chestManager c in chests) c.SendMessage("callEvent");
			Do("wait 2.5");
			return chests;
		}

		[Fact]
		public void J22_ChestsThrowLootAndStayOpenTheGrillFeedsKeysOpenJailsPrisonersAreSaved()
		{
			// The pref keys 1 and achSoldiersSaved 4 give the expected after-state below. Opening
			// the jail spends the one key, leaving 0. Saving the prisoner moves the soldier count
			// from 4 to 5, which reaches the "5soldiers" achievement.
			Level(94, ("currentLevel", 1), ("keys", 1), ("achSoldiersSaved", 4));
			All<savePeople>().Single().SendMessage("callEvent");
			jailDoor jail = All<jailDoor>().Single();
			jail.SendMessage("callEvent");
			Do("frames 3");
			// All five values are compared in one tuple, so a failure shows every one of them.
			// keyQuantity "0" checks that the HUD mirrors the spent key.
			Assert.Equal((1, 5, 0, "0", "30"), (PlayerPrefs.GetInt("familySaved"), PlayerPrefs.GetInt("achSoldiersSaved"), PlayerPrefs.GetInt("keys"), Text("keyQuantity"), Text("xpQuantity")));
			Assert.Contains("achievement: 5soldiers", Log);
			Assert.False(jail.GetComponent<Collider>().enabled);

			// The gold chest's +20 reaches the HUD; then the player walks into another chest, which opens by itself.
			chestManager[] chests = All<chestManager>();
			// Single() requires exactly one chest whose bottom mesh is named "goldChestBottom".
			chestManager gold = chests.Single(c => c.bottom.GetComponent<MeshFilter>().mesh.name == "goldChestBottom");
			gold.SendMessage("callEvent");
			Do("frames 3");
			// XP goes from the 30 checked above to 50, which is the gold chest's +20.
			Assert.Equal("50", Text("xpQuantity"));
			chestManager walked = chests.First(c => c != gold);
			cellManager cell = walked.transform.parent.GetComponent<cellManager>();
			// A disabled side collider marks an open side of the chest's cell, and the player is
			// sent 2 units out through it. For example, with leftCollider off the target is x-2
			// with direction 1. With right off it is x+2 with direction 3, with up off z+2 with
			// direction 2, and otherwise z-2 with direction 4.
			var (dx, dz, dir) = !cell.leftCollider.enabled ? (-2, 0, 1) : !cell.rightCollider.enabled ? (2, 0, 3) : !cell.upCollider.enabled ? (0, 2, 2) : (0, -2, 4);
			Do("key space");
			// The Vector3 is not a 3D position: its y slot carries the z coordinate and its z slot
			// carries the direction code.
			Player.SendMessage("moveToPosition", new Vector3(cell.transform.position.x + dx, cell.transform.position.z + dz, dir));
			Do("wait 3");
			// A hinge at 80 degrees on x shows the lid swung open from the walk alone, with no
			// callEvent sent to this chest.
			Assert.Equal(80, walked.chestHinge.eulerAngles.x, 0);
			OpenChests();
			// Chest ids run from 1 to chests.Length, and every one must read 2 once all the chests
			// have been opened.
			Assert.All(Enumerable.Range(1, chests.Length), i => Assert.Equal(2, PlayerPrefs.GetInt("chestId" + i)));
			// Loot is counted within 1.5 units of the gold chest in x and z: 15 to 30 coins,
			// exactly one key and exactly one heart.
			Assert.InRange(Clones("coin").Count(c => Near(c, gold.transform.position, 1.5f)), 15, 30);
			Assert.Single(Clones("key"), k => Near(k, gold.transform.position, 1.5f));
			Assert.Single(Clones("heart"), h => Near(h, gold.transform.position, 1.5f));
			// Thrown out of the chest, they come to rest on the floor, not inside the chest nor on each other in the air.
			Assert.All(new[] { "coin", "key", "heart" }.SelectMany(Clones).Where(c => Near(c, gold.transform.position, 1.5f)), c => Assert.Equal(-0.95f, c.transform.position.y, 2));

			chestManager armed = chests.First(c => c.weapons.Any(w => w.@object.activeSelf));
			// @object escapes the C# keyword. The active model's name, with "Model" replaced by
			// "Icon", is the sprite the HUD must show after pickup.
			string weapon = armed.weapons.First(w => w.@object.activeSelf).@object.name.Replace("Model", "Icon");
			armed.SendMessage("callEvent");
			Assert.Equal(weapon, Find("weaponIcon").GetComponent<Image>().sprite.name);
			Assert.DoesNotContain(armed.weapons, w => w.@object.activeSelf);
			// The grill opens, the fish is flipped five times (a second apart), then eaten: 20 of weapon 11.
			grillManager grill = All<grillManager>().Single();
			// Seven calls fit the comment above: one open, five flips and the eating. Each call is
			// followed by 1.05 seconds, a margin over the one-second spacing.
			for (int i = 0; i < 7; i++) { grill.SendMessage("callEvent"); Do("wait 1.05"); }
			Assert.Equal(("FishIcon", "20"), (Find("weaponIcon").GetComponent<Image>().sprite.name, Text("weaponQuantity")));

			// Continued (the same seed), the opened chests mark their map squares and the saved prisoner is gone.
			Find("seedManager").SendMessage("setSavedSeed");
			Application.LoadLevel("game");
			Do("wait 2");
			// These are new objects after the reload. Each chest whose cell has a yellow map
			// crystal is counted, and the count must equal the chests opened before.
			Assert.Equal(chests.Length, All<chestManager>().Count(c => c.transform.parent.GetComponent<cellManager>().mapCrystal.GetComponent<Renderer>().material.color == Color.yellow));
			Assert.Single(All<jailDoor>());
			// A jail still exists, but no object named soldier… does, so the saved prisoner is not
			// placed again.
			Assert.DoesNotContain(All<Transform>(), t => t.name.StartsWith("soldier"));
		}

		[Fact]
		public void J23_TheQuestBookGivesAQuestItsTasksCompleteAndRewardIt()
		{
			Level(2, ("currentLevel", 0));
			// First() throws unless seed 2 at level 0 gives some chest an active quest book.
			chestManager book = OpenChests().First(c => c.questBook.activeSelf);
			book.SendMessage("callEvent");
			Do("wait 1.1");
			questManager quests = Find("questManager").GetComponent<questManager>();
			// Both the text and the label's enabled flag are checked, since text can be set on a
			// hidden label.
			Assert.Equal(("New Quest!\nDefeat the lost skeleton", true), (Text("questUI"), Find("questUI").GetComponent<Text>().enabled));

			// The quest monster was placed far off; the player's touch finishes it and counts the task.
			GameObject skeleton = Clones("questSkeleton").Single();
			Assert.True(Vector3.Distance(skeleton.transform.position, Player.position) > 10);
			int xp = int.Parse(Text("xpQuantity"));
			// The 30 XP checked after the next wait comes from the quest reward, read against the
			// value taken just before this hit.
			skeleton.SendMessage("noXpGotHit", 10);
			Do("frames 2");
			// checkQuestActive() returning false shows the quest closed once completedQuest
			// reached 1.
			Assert.Equal(("Quest Complete!", 1, false), (Text("questUI"), PlayerPrefs.GetInt("completedQuest"), quests.checkQuestActive()));
			Do("wait 1.1");
			Assert.Equal(xp + 30, int.Parse(Text("xpQuantity")));
		}

		[Fact]
		public void J26_TheBunnyFromAChestFightsTheToadPipeLeadsToTheToadWhoShowersCoinsAndBack()
		{
			Level(72, ("currentLevel", 7));
			Do("press chest spawnBunny", "frames 3");
			GameObject bunny = Clones("bunny").Single();
			Assert.Equal(("20", 2), (Text("xpQuantity"), PlayerPrefs.GetInt("chestId1")));
			enemyBehaviour monster = All<enemyBehaviour>().First(e => e.tag == "Enemy" && e.name != "toad");
			monster.transform.position = bunny.transform.position;
			Do("frames 2");
			Assert.Contains("Bunny should have killed enemy: " + monster.name, Log);
			Do("wait 1");
			// Unity's overloaded == makes a destroyed object equal null, so this checks that the
			// monster was removed and counted once.
			Assert.True(monster == null && PlayerPrefs.GetInt("enemiesKilled") == 1);

			GameObject pipe = Find("portalPipe(Clone)");
			Vector3 entry = pipe.transform.position;
			Do("wait 3", "key space");
			pipe.SendMessage("callEvent");
			Do("wait 2.1");
			// The toad room sits at x 200, and the check requires exact equality on x.
			Assert.True(Player.position.x == 200 && Player.position.z < 1, "in the toad room: " + Player.position);
			Assert.Contains("Exit Pipe received exit direction", Log);
			Assert.Equal(0, Find("fader").GetComponent<Image>().color.a);
			int coins = int.Parse(Text("coinQuantity"));
			Do("wait 1.5");
			// Each of the 25 coins is either still lying in the toad room (x > 150) or already
			// added to the coin count, so the two together must sum to 25.
			Assert.Equal(25, Clones("coin").Count(c => c.transform.position.x > 150) + int.Parse(Text("coinQuantity")) - coins);
			Find("toadRoom").transform.Find("exitPipe").SendMessage("callEvent");
			Do("wait 2.1");
			Assert.True(Near(Player.gameObject, entry, 1), "back at the pipe: " + Player.position);
		}

		/// <summary>Pays at the survival pipe (as the banner's accept button does) and waits for the arrival; returns the pipe's place.</summary>
		Vector3 EnterSurvival(int seed, params (string, int)[] prefs)
		{
			Level(seed, prefs);
			Do("key space");
			GameObject pipe = Find("survivalPipe(Clone)");
			pipe.SendMessage("callEvent");
			Assert.Equal(("Pay 50 coins to enter?", true), (Text("bannerTitle"), Find("acceptText").GetComponent<Text>().enabled));
			Vector3 entry = pipe.transform.position;
			Do("frames 20", "press survivalBanner accepted", "wait 2.2");
			Assert.True(Player.position.x == -200 && Player.position.z < 2, "in the survival room: " + Player.position);
			// The 60 coins set as a pref, minus the 50-coin fee, leave "10".
			Assert.Equal("10", Text("coinQuantity"));
			return entry;
		}

		[Fact]
		public void J27_TheSurvivalRoomCostsFiftyCoinsItsThreeWavesAreBeatenThenTheDoorOpensAndTheWayOutWorks()
		{
			Vector3 entry = EnterSurvival(26, ("currentLevel", 1), ("coins", 60));
			Do("wait 0.5");
			Assert.Equal("Wave 1/3", Text("waveText"));
			// Each monster is beaten as it appears; every third one by freezing it twice (an ice shot, then the shatter).
			var seen = new System.Collections.Generic.HashSet<enemyBehaviour>();
			int beaten = 0;
			// The loop stops at the completion text or after at most 60 * 60 = 3600 single frames.
			for (int i = 0; i < 60 * 60 && Text("waveText") != "All waves completed!"; i++)
			{
				Do("frames 1");
				// seen.Add returns false only for an enemy already recorded, so an enemy is acted
				// on from the second frame it is found with its collider enabled, never on the
				// first frame.
				foreach (enemyBehaviour e in All<enemyBehaviour>().Where(e => e.transform.position.x < -150 && e.GetComponent<Collider>().enabled && !seen.Add(e)))
					if (beaten++ % 3 == 0) { e.SendMessage("gotFrozen"); e.SendMessage("gotFrozen"); }
					else e.SendMessage("gotHit", 10);
			}
			// Nine actions across the three waves are expected by the time the final text shows.
			Assert.Equal(("All waves completed!", 9), (Text("waveText"), beaten));
			Assert.DoesNotContain("Exception", Log);
			Assert.False(Find("survivalRoom").transform.Find("jailDoor").GetComponent<Collider>().enabled);
			Do("wait 1", "key space", "wait 2.1");
			Assert.True(Near(Player.gameObject, entry, 1), "back at the pipe: " + Player.position);
		}

		[Fact]
		public void J27_WithTheDpadTheSurvivalRoomsExitLearnsTheWayBack()
		{
			// The pref dpadOption 1 is set before the boot, so the exit direction message must be
			// logged without any exception.
			EnterSurvival(26, ("currentLevel", 1), ("coins", 60), ("dpadOption", 1));
			Assert.Contains("Exit Pipe received exit direction", Log);
			Assert.DoesNotContain("Exception", Log);
		}
	}
}
