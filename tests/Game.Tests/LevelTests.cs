// A level ("game"): maze generation (J9), continue (J10), walking (J11), HUD (J12), minimap and radar (J13),
// crystals and the exit (J14), pause (J15).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LevelTests : GameTest
	{
		/// <summary>
		/// Only active children count, so a cell the generator switched off is treated as absent;
		/// Cell and Exit both search this list, so each of their calls walks every cell again.
		/// </summary>
		static GameObject[] Cells() => Find("mazeManager").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToArray();
		/// <summary>
		/// Returns null both for an index outside the grid and for a disabled cell, which the
		/// connectivity walk below reads as "no neighbour on that side".
		/// </summary>
		static GameObject Cell(int x, int z) => Cells().FirstOrDefault(c => c.name == "x" + x + "z" + z);
		/// <summary>
		/// Drops the leading character and splits on 'z': "x3z12" gives "3" and "12", so (3, 12).
		/// </summary>
		static (int x, int z) Index(GameObject cell) { string[] p = cell.name.Substring(1).Split('z'); return (int.Parse(p[0]), int.Parse(p[1])); }
		/// <summary>
		/// There is no null check, so a missing child shows up as an exception inside the test
		/// rather than as a null result.
		/// </summary>
		static GameObject Child(GameObject go, string name) => go.transform.Find(name).gameObject;
		/// <summary>
		/// A side counts as walled when the collider on its "&lt;side&gt;Collider" child is
		/// enabled, whether or not that child object is active.
		/// </summary>
		static bool Wall(GameObject cell, string side) => Child(cell, side + "Collider").GetComponent<Collider>().enabled;
		/// <summary>
		/// Single throws unless exactly one active cell has an active "exit" child, so every call
		/// also checks that there is one exit.
		/// </summary>
		static GameObject Exit() => Cells().Single(c => Child(c, "exit").activeSelf);
		static Transform Player => Find("Player").transform;
		static string Text(string name) => Find(name).GetComponent<Text>().text;

		[Fact]
		public void J9_MazeIsBuiltFromTheSeedConnectedAndLit()
		{
			// With currentLevel 7 the saved level name is expected to read "Stage 8" at the end of
			// the test.
			Start(null, ("currentLevel", 7));
			// The backdrop maze has no player; with monsters, traps and trap enemies due, it gives up placing them.
			Do("frames 2");
			mazeManager backdrop = Find("menuMaze").GetComponent<mazeManager>();
			// Every spawn range starts at level 1 with min and max 1, so the backdrop maze has
			// monsters, traps and trap enemies to place even though it has no player.
			backdrop.enemyRange = backdrop.trapRange = backdrop.enemyTrapRange = new spawnFrequency { startLevel = 1, min = 1, max = 1 };
			// The wait runs on a background thread so that a hang can be caught by the Join
			// timeout instead of stalling the run, and IsBackground lets the process exit if that
			// thread never returns.
			var build = new System.Threading.Thread(() => Do("wait 6")) { IsBackground = true };
			build.Start();
			Assert.True(build.Join(60000), "the menu maze hangs placing monsters");
			Assert.Contains("Walkable Size:", Log);
			Assert.Contains("corners found", Log);
			Assert.NotEmpty(Find("menuMaze").transform.Cast<Transform>());
			// Marks where the game scene's output begins, so the next checks ignore what the menu
			// backdrop logged.
			int from = Log.Length;
			PlayerPrefs.SetInt("lastSeed", 72);
			// These are the same steps GameTest.Level takes, done by hand here because the session
			// is already booted.
			Find("seedManager").SendMessage("setSavedSeed");
			Application.LoadLevel("game");
			Do("wait 4");

			Assert.Equal("game", Application.loadedLevelName);
			Assert.Contains("Total Size:", Log.Substring(from));
			Assert.DoesNotContain("Using Seed", Log.Substring(from));
			// Unlike the two checks above, this one scans the whole log, so the menu backdrop's
			// build must not log an exception either.
			Assert.DoesNotContain("Exception", Log);
			// A fader alpha of 0 means the scene's fade-in finished within the 4 seconds waited.
			Assert.Equal(0, Find("fader").GetComponent<Image>().color.a);
			GameObject[] cells = Cells();
			// The largest x or z index is 12, so the grid spans indices 0 to 12, which is 13 cells
			// a side.
			Assert.Equal(12, cells.Max(c => Math.Max(Index(c).x, Index(c).z)));
			// Walls stand exactly where no kept neighbour is, and every kept cell is reached from x0z0.
			var (dx, dz) = (new[] { -1, 1, 0, 0 }, new[] { 0, 0, 1, -1 });
			// The sides pair by index with dx and dz: left is x-1, right is x+1, up is z+1 and
			// down is z-1.
			string[] sides = { "left", "right", "up", "down" };
			// The breadth-first walk starts at x0z0; if that cell were missing, Index(null) would
			// throw on the first dequeue.
			var seen = new HashSet<GameObject> { Cell(0, 0) };
			var todo = new Queue<GameObject>(seen);
			while (todo.Count > 0)
			{
				GameObject c = todo.Dequeue();
				var (x, z) = Index(c);
				for (int s = 0; s < 4; s++)
				{
					GameObject n = Cell(x + dx[s], z + dz[s]);
					// A missing neighbour must have that wall enabled and a present one must not,
					// so the wall rule is checked in both directions on every cell reached.
					Assert.Equal(n == null, Wall(c, sides[s]));
					// seen.Add returns false for a cell already visited, so each cell is queued
					// once.
					if (n != null && seen.Add(n)) todo.Enqueue(n);
				}
			}
			// Equal counts mean no active cell is unreachable from x0z0.
			Assert.Equal(cells.Length, seen.Count);
			GameObject exit = Exit();
			// The exit is a dead end: three of its four walls stand.
			Assert.Equal(3, sides.Count(s => Wall(exit, s)));
			// Cells sit 2 units apart with x0z0 at the origin, so this puts the exit more than
			// five cell spacings away in a straight line.
			Assert.True(exit.transform.position.magnitude > 10);
			// The portal cell is taken as the parent of the spawned "portalPipe(Clone)".
			GameObject portal = Find("portalPipe(Clone)").transform.parent.gameObject;
			// The portal must be a dead end of its own, distinct from the exit, and a "toadRoom"
			// object must exist.
			Assert.True(Find("toadRoom") != null && portal != exit && sides.Count(s => Wall(portal, s)) == 3);
			// The biome's position in CellNames is used to index BiomeNames, so the two arrays
			// have to list biomes in the same order.
			int biome = Array.IndexOf(Host.Scenes.CellNames, PlayerPrefs.GetString("lastBiomeType"));
			Assert.Contains("updated type: " + biome, Log);
			Assert.Equal("Stage 8 - " + Host.Scenes.BiomeNames[biome], PlayerPrefs.GetString("lastLevelName"));
		}

		[Fact]
		public void J10_ContinueRebuildsTheSameMaze()
		{
			// A saved crystalId1 entry is present; the test expects that continuing does not turn
			// the exit's map square green.
			Start(null, ("firstTimePlaying", 1), ("currentLevel", 4), ("lastSeed", 777), ("crystalId1", 2));
			// Plays the menu's Continue, then returns a fingerprint: every active cell name in
			// order plus the exit's name, so two builds can be compared with one string equality.
			string Continue()
			{
				Do("wait 1.5", "press menuManager playButtonPressed", "press menuManager loadGameSelected", "wait 4");
				Assert.Equal("game", Application.loadedLevelName);
				return string.Join(",", Cells().Select(c => c.name)) + " exit " + Exit().name;
			}
			string first = Continue();
			Assert.Contains("Using Saved Seed: 777", Log);
			Assert.NotEqual(Color.green, Child(Exit(), "mapCrystal").GetComponent<Renderer>().material.color);
			// Loading the saved run leaves currentLevel unchanged.
			Assert.Equal(4, PlayerPrefs.GetInt("currentLevel"));
			// Leaves through the pause menu so that Continue runs a second time in the same
			// session.
			Do("press pauseManager goToMenu", "frames 1");
			Assert.Equal(first, Continue());
			Assert.Equal(777, PlayerPrefs.GetInt("lastSeed"));
		}

		/// <summary>Runs frames, checking the player never crosses a wall; returns the highest head height seen.</summary>
		float Walk(float seconds)
		{
			// Starts at 0, so heights below 0 never raise the result.
			float top = 0;
			// Assumes 60 frames a second: Walk(1.5f) runs 90 single frames.
			for (int i = 0; i < seconds * 60; i++)
			{
				Vector3 was = Player.position;
				Do("frames 1");
				// Only the horizontal step is kept, so head bob and jumps do not count as
				// movement.
				Vector3 by = Player.position - was;
				by.y = 0;
				top = Math.Max(top, Player.position.y);
				// Casts at height 0 from the previous position along the step, only as far as the
				// step reaches; a "Terrain" hit on that segment means a wall was crossed within
				// the frame. A zero step skips the cast.
				if (by.magnitude > 0 && Physics.Raycast(new Vector3(was.x, 0, was.z), by, out RaycastHit hit, by.magnitude))
					Assert.NotEqual("Terrain", hit.collider.tag);
			}
			return top;
		}

		/// <summary>Distance to what stops the player ahead (a wall, door or solid event object).</summary>
		static float Ahead() { Physics.Raycast(Player.position, Player.forward, out RaycastHit hit); return hit.collider.tag == "CellCheck" ? 2 : hit.distance; }

		/// <summary>
		/// Runs twice: swipe and key controls with head bob on (option 0), and the d-pad with head
		/// bob off (option 1).
		/// </summary>
		[Theory]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		public void J11_WalkingFollowsTheHallsAndStopsAtWalls(int dpadOption, int headbobOption)
		{
			Level(2, ("dpadOption", dpadOption), ("headbobOption", headbobOption));
			Do("key space");
			// The d-pad button is pressed but not released, so the player keeps moving forward.
			if (dpadOption > 0) Do("press dpadUp Enter");
			float top = Walk(6);
			// The player must have left x0z0 along +z by at least one cell (2 units) without
			// drifting in x.
			Assert.True(Player.position.z >= 2 && Player.position.x == 0, "walked up from x0z0: " + Player.position);
			Assert.True(Ahead() < (dpadOption > 0 ? 1.5f : 1.15f), "stopped by a wall at " + Player.position);
			// With head bob on, some frame must lift the head above 0.05; with it off, no frame
			// may.
			Assert.Equal(headbobOption == 0, top > 0.05f);
			// A sword swung at the wall leaves the player there.
			Find("Player").GetComponent<weaponsManager>().updateWeaponChoice(3, 5);
			Do("key space");
			Walk(1);
			// The two turns are d-pad right then left, or a swipe right then the a key.
			foreach (string turn in dpadOption > 0 ? new[] { "press dpadRight Enter", "press dpadLeft Enter" } : new[] { "swipe right", "key a" })
			{
				float yaw = Player.eulerAngles.y;
				Do(turn);
				// Each d-pad press is released two frames later by swapping "Enter" for "Exit" in
				// the same command.
				if (dpadOption > 0) Do("frames 2", turn.Replace("Enter", "Exit"));
				Walk(1.5f);
				// Any change in yaw passes; the direction of the turn is not checked.
				Assert.NotEqual(yaw, Player.eulerAngles.y);
			}
			// Position divided by 2 and rounded gives the cell index: x 4.1 and z 9.8 map to x2z5,
			// which must be an active cell.
			Assert.NotNull(Cell(Mathf.RoundToInt(Player.position.x / 2), Mathf.RoundToInt(Player.position.z / 2)));
			if (headbobOption == 0) return;
			// With no head bob a jump (the d-pad's corner) lands back on the take-off height.
			float height = Player.position.y;
			Do("tap 1000 100", "wait 1");
			// Exact float equality: the landing must return the player to the very same height.
			Assert.Equal(height, Player.position.y);
		}

		[Fact]
		public void J12_HudFollowsCoinsKeysExperienceAndHealth()
		{
			// currentLevel 2 is shown as "Stage 3", and the d-pad is switched on.
			Level(55, ("currentLevel", 2), ("coins", 5), ("keys", 1), ("experience", 100), ("dpadOption", 1));
			Assert.StartsWith("Stage 3 - ", Text("levelUI"));
			Assert.Equal(("5", "1", "100"), (Text("coinQuantity"), Text("keyQuantity"), Text("xpQuantity")));
			Image[] hearts = Find("uiManager").GetComponent<uiManager>().hearts;
			// The saved run starts with three hearts enabled.
			Assert.Equal(3, hearts.Count(h => h.enabled));
			Do("press uiManager addCoins 2", "press uiManager addKeys 1", "press uiManager addExperience 10", "press Player gotHit", "frames 3");
			Assert.Equal(("7", "2", "117"), (Text("coinQuantity"), Text("keyQuantity"), Text("xpQuantity")));
			// The single hit empties the third heart.
			Assert.Equal(new[] { "fullHeart", "fullHeart", "emptyHeart" }, hearts.Take(3).Select(h => h.sprite.name));
			// One point of health refills that heart; saveContent then writes the HUD values to
			// the preferences read below.
			Do("press uiManager addHealth 1", "frames 3", "press uiManager saveContent");
			Assert.Equal("fullHeart", hearts[2].sprite.name);
			Assert.Equal((7, 2, 122, 3), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("keys"), PlayerPrefs.GetInt("experience"), PlayerPrefs.GetInt("currentHealth")));
		}

		[Fact]
		public void J13_WalkingLightsTheMapAndTheRadarShowsNearMonsters()
		{
			Level(99, ("currentLevel", 2), ("radar3", 1));
			// Expected size 11 × 3.3 = 36.3, compared to three decimal places.
			Assert.Equal(11 * 3.3f, Find("mapCamera").GetComponent<Camera>().orthographicSize, 3);
			// A cell counts as lit when any of its mapWall0 to mapWall3 children is active.
			bool Lit(GameObject cell) => Enumerable.Range(0, 4).Any(i => Child(cell, "mapWall" + i).activeSelf);
			Assert.DoesNotContain(Cells(), Lit);
			Do("key space");
			Walk(1);
			Assert.True(Find("Player").transform.Find("mapIcon").gameObject.activeSelf);
			Assert.True(Lit(Cell(0, 0)) && Lit(Cell(0, 1)));
			// x0z2 may show its crystal marker instead of lit walls.
			Assert.True(Lit(Cell(0, 2)) || Child(Cell(0, 2), "mapCrystal").activeSelf);
			// The exit, more than ten units away, stays dark after one second of walking.
			Assert.False(Lit(Exit()));
			Assert.Equal(16, Find("radar").GetComponent<SphereCollider>().radius);
			var monsters = UnityEngine.Object.FindObjectsOfType(typeof(enemyBehaviour)).Cast<enemyBehaviour>().ToArray();
			Assert.Contains(monsters, m => m.mapIcon.activeSelf);
			foreach (enemyBehaviour m in monsters)
			{
				Vector3 d = m.transform.position - Player.position;
				// Monsters more than 17 units away horizontally, one unit beyond the radar radius
				// of 16, must have their icons hidden; those nearer are not checked one by one.
				if (new Vector2(d.x, d.z).magnitude > 17) Assert.False(m.mapIcon.activeSelf);
			}
		}

		[Fact]
		public void J14_AllCrystalsShowTheExitAndTheExitEndsTheLevel()
		{
			Level(2024, ("currentLevel", 3), ("academic1", 1));
			GameObject[] crystals = Cells().Select(c => Child(c, "crystal")).Where(c => c.activeSelf).ToArray();
			// At least two crystals are needed, so the loop can see the square stay hidden while
			// some are still left.
			Assert.True(crystals.Length > 1);
			GameObject exitSquare = Child(Exit(), "mapCrystal");
			foreach (GameObject crystal in crystals)
			{
				// Checked before each crystal, so the square must stay hidden while any crystal
				// remains.
				Assert.False(exitSquare.activeSelf);
				crystal.SendMessage("callEvent");
				// Sent twice, yet the counts below must still equal the number of crystals, so a
				// repeated call must not count again.
				crystal.SendMessage("callEvent");
				Do("frames 2");
			}
			// With 4 crystals the text reads "4/4 crystals found".
			Assert.Equal(crystals.Length + "/" + crystals.Length + " crystals found", Text("crystalText"));
			Assert.Equal(crystals.Length, PlayerPrefs.GetInt("crystalsFound"));
			Assert.Equal(Color.green, exitSquare.GetComponent<Renderer>().material.color);
			Assert.Contains("achievement: findallcrystals", Log);
			Child(Child(Child(Exit(), "exit"), "stairs"), "exitManager").SendMessage("callEvent");
			// 15 experience per crystal: 4 crystals give 60.
			Assert.Equal(15 * crystals.Length, PlayerPrefs.GetInt("experience"));
			Assert.False(PlayerPrefs.HasKey("crystalId1"));
			Do("wait 1.1");
			// After 1.1 seconds the scene named "experience" is loaded and lastSeed has been reset
			// to 0.
			Assert.Equal(("experience", 0), (Application.loadedLevelName, PlayerPrefs.GetInt("lastSeed")));
		}

		[Fact]
		public void J15_PauseStopsTimeResumesAndLeavesForTheMenu()
		{
			Level(8);
			Do("key escape");
			// With timeScale at 0, Time.time must not move over the next ten frames.
			float paused = Time.time;
			Do("frames 10", "press iapManagerAndroid SetPaidForTest 1", "press pauseManager purchaseRemoveAds"); // no command sets billing paid
			Assert.Equal((0f, paused), (Time.timeScale, Time.time));
			Assert.True(Find("resumeText").GetComponent<Text>().enabled && Find("removeAdsText").GetComponent<Text>().enabled);
			Assert.Equal(PlayerPrefs.GetString("lastLevelName"), Text("levelText"));
			Assert.Contains("[billing] remove ads: unpaid", Log);
			// The purchase attempt is unpaid, so this preference stays 0.
			Assert.Equal(0, PlayerPrefs.GetInt("dsrmvd1"));
			Do("press pauseManager togglePause", "wait 0.2");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Find("resumeText").GetComponent<Text>().enabled);
			// Resuming must turn tap input back on, as the log line shows.
			Assert.Contains("tap enabled", Log);
			Do("press pauseManager goToMenu", "frames 1");
			Assert.Equal("menu", Application.loadedLevelName);
			// Going to the menu must save first.
			Assert.Contains("Save Content Called", Log);
		}
	}
}
