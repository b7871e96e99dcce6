// Fighting in a level ("game"): weapons (J16), breaking walls (J17), monsters (J18), pickups (J19), traps and damage
// (J20), death and revive (J21).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class FightTests : GameTest
	{
		static Transform Player => Find("Player").transform;
		static weaponsManager Weapons => Find("Player").GetComponent<weaponsManager>();
		static cellManager AnyCell => Find("mazeManager").GetComponentInChildren<cellManager>();
		static string Text(string name) => Find(name).GetComponent<Text>().text;
		static enemyBehaviour[] Monsters() => Object.FindObjectsOfType(typeof(enemyBehaviour)).Cast<enemyBehaviour>().ToArray();

		/// <summary>A copy of a scene prefab set <paramref name="ahead"/> in front of the player. It is made far away first, since a
		/// monster born near the player removes itself; not under the maze, it never gets startControl and stands still.</summary>
		GameObject Placed(GameObject prefab, float ahead)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab, new Vector3(-500, 0, -500), Quaternion.identity);
			Do("frames 1");
			Vector3 at = Player.position + Player.forward * ahead;
			go.transform.position = new Vector3(at.x, 0, at.z);
			return go;
		}

		[Fact]
		public void J16_TapsUseTheEquippedWeapon()
		{
			Level(31, ("traveler1", 1), ("archer3", 1));
			Do("key space", "frames 1", "press Player stopPlayer");
			weaponsManager weapons = Weapons;
			GameObject skeleton = AnyCell.enemies[0], slime = AnyCell.enemies[1];
			// A mace from a chest: a tap swings it at the monster ahead and spends one use.
			weapons.updateWeaponChoice(4, 3);
			GameObject a = Placed(skeleton, 1);
			Do("key space", "wait 1");
			Assert.True(a == null);
			Assert.Equal((1, "2", 2), (PlayerPrefs.GetInt("enemiesKilled"), Text("weaponQuantity"), PlayerPrefs.GetInt("maceQuantity")));
			// A bow: the mace goes to the reserve slot; the arrow kills a monster down the hall, the next one sticks in the wall
			// and is taken back on walking there.
			weapons.updateWeaponChoice(5, 3);
			Assert.Contains("Filled slot 1 with: Mace 2", Log);
			Assert.Equal(("Mace", 2, 3), (PlayerPrefs.GetString("slot1Id"), PlayerPrefs.GetInt("slot1Quantity"), PlayerPrefs.GetInt("arrowQuantity")));
			GameObject b = Placed(slime, 3);
			Do("key space", "wait 1");
			Assert.True(b == null);
			Do("key space", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("arrowQuantity"));
			Do("press Player resumePlayer", "wait 6", "press Player stopPlayer");
			Assert.Contains("ARROW SET TO PICK UP", Log);
			Assert.Equal((2, 2), (PlayerPrefs.GetInt("enemiesKilled"), PlayerPrefs.GetInt("arrowQuantity")));
			// Back to the mace from the slot (the bow takes its place), then a bomb: thrown at the wall, it blows up the monster
			// behind the player.
			Do("press Player switchWeapon 1");
			Assert.Equal(("Bow", 2, 2), (PlayerPrefs.GetString("slot1Id"), PlayerPrefs.GetInt("slot1Quantity"), PlayerPrefs.GetInt("maceQuantity")));
			weapons.updateWeaponChoice(7, 1);
			GameObject c = Placed(skeleton, -1);
			Do("key space", "wait 5");
			Assert.Contains("Hit Enemy", Log);
			Assert.True(c == null);
			// The hammer: a tap starts hammer time (rainbow light, invincible) and each down stroke smashes what is ahead.
			weapons.updateWeaponChoice(2, 1);
			GameObject d = Placed(skeleton, 0.6f);
			Do("key space", "key space", "wait 1"); // the first tap after a bomb only lets the player go on
			Assert.Equal("HAMMER TIME", Text("weaponQuantity"));
			Assert.True(d == null);
			Assert.Equal(4, PlayerPrefs.GetInt("enemiesKilled"));
			// A bow picked up while the reserve slot holds the bow adds its arrows there, and they are saved.
			weapons.updateWeaponChoice(5, 3);
			Assert.Equal(5, PlayerPrefs.GetInt("slot1Quantity"));
		}

		[Fact]
		public void J17_ABombOrAMaceOpensTheCrackedWallOfAGoldChestDeadEnd()
		{
			GameObject wall = null;
			int seed = 31;
			for (; wall == null && seed < 61; seed++) // a maze whose specials put up a cracked wall on a left or right side
			{
				Level(seed, ("currentLevel", 3));
				wall = Find("mazeManager").GetComponentsInChildren<breakableWall>().FirstOrDefault(w => w.name[^1] < '2')?.gameObject;
			}
			int side = wall.name[^1] - '0';
			Weapons.updateWeaponChoice(7, 1);
			// Brought to the middle of the wall's cell facing it, the way a portal moves the player (sides left, right are
			// directions 3, 1); the first tap starts the run, the next throws the bomb.
			Vector3 cell = wall.transform.parent.position;
			Find("Player").SendMessage("moveToPosition", new Vector3(cell.x, cell.z, new[] { 3, 1 }[side]));
			Do("wait 2.1", "key space", "key space");
			Assert.Contains("Tap hit: " + wall.name, Log);
			Do("wait 4.5");
			Assert.True(wall == null);
			// The next tap lets the player go on, into the dead end.
			Do("key space", "wait 1");
			Assert.True(Vector3.Distance(Player.position, cell) > 1.5f, "walked into the dead end: " + Player.position);

			// A mace swung from the middle of the next cell, where a player walking up to the wall stops, breaks it too.
			Level(seed - 1, ("currentLevel", 3)); // the same maze again
			wall = Find("mazeManager").GetComponentsInChildren<breakableWall>().First(w => w.name[^1] < '2').gameObject;
			Weapons.updateWeaponChoice(4, 3);
			Find("Player").SendMessage("moveToPosition", new Vector3(cell.x + (side == 0 ? -2 : 2), cell.z, new[] { 1, 3 }[side]));
			Do("wait 2.1", "key space", "wait 1", "key space", "wait 1");
			Assert.True(wall == null, "the mace broke the wall");
		}

		[Fact]
		public void J18_MonstersWalkShootDieAndStayDead()
		{
			Level(31, ("currentLevel", 1), ("firstTimePlaying", 1));
			enemyBehaviour[] monsters = Monsters();
			Vector3[] was = monsters.Select(m => m.transform.position).ToArray();
			Do("key space", "wait 5");
			Assert.True(monsters.Length >= 2 && monsters.Where((m, i) => m.transform.position != was[i]).Any());
			// An archer behind the player: a hit stuns it; free again, it sees the player and shoots, and a heart goes.
			enemyBehaviour archer = Placed(AnyCell.enemies2[0], -3).GetComponent<enemyBehaviour>();
			archer.SendMessage("startControl");
			archer.SendMessage("gotHit", 1);
			Do("wait 3");
			Assert.Equal((1, 2), (archer.health, PlayerPrefs.GetInt("currentHealth")));
			// A kill (of a monster with no death sound), a frozen monster shattering and a burnt one each count once and give
			// 15 experience, and are saved.
			enemyBehaviour frozen = monsters[0], burnt = monsters[1];
			archer.deathSound = null;
			archer.SendMessage("gotHit", 1);
			frozen.SendMessage("gotFrozen");
			burnt.SendMessage("setFire");
			Do("wait 6.5"); // the frozen one thaws to shatter after 5 s and is gone when its 1 s shatter sound ends
			Assert.True(archer == null && frozen == null && burnt == null);
			Assert.Equal((3, 45 + int.Parse(Text("coinQuantity"))), (PlayerPrefs.GetInt("enemiesKilled"), int.Parse(Text("xpQuantity")))); // a coin picked up gives 1
			Assert.Equal(3, Engine.Prefs.Count(p => p.Key.StartsWith("enemyId") && p.Value is 2));
			// Continued, the level is built again without the two maze monsters.
			Do("press pauseManager goToMenu", "frames 1", "wait 1.5", "press menuManager playButtonPressed", "press menuManager loadGameSelected", "wait 4");
			Assert.Equal(monsters.Length - 2, Monsters().Length);
		}

		[Fact]
		public void J19_CoinsDroppedByAMonsterArePickedUpOnWalkingOverThem()
		{
			Level(31, ("currentLevel", 1), ("coins", 10));
			Do("key space", "wait 5");
			itemPickup[] Coins() => Object.FindObjectsOfType(typeof(itemPickup)).Cast<itemPickup>().Where(c => c.type == "coin").ToArray();
			itemPickup[] coins = Coins();
			int had = int.Parse(Text("coinQuantity"));
			// Monsters killed in the hall behind the player until one drops coins (half of them do).
			for (int i = 0; i < 5 && coins.Length == Coins().Length; i++)
			{
				Placed(AnyCell.enemies[0], -2).SendMessage("gotHit", 5);
				Do("wait 1");
			}
			itemPickup[] drops = Coins().Except(coins).ToArray();
			Assert.NotEmpty(drops);
			// The player turns back down the hall and walks over them.
			Do("key s", "wait 2", "press uiManager saveContent");
			int taken = coins.Length + drops.Length - Coins().Length;
			Assert.DoesNotContain(drops, c => c != null);
			Assert.Equal((had + taken).ToString(), Text("coinQuantity"));
			Assert.Equal(had + taken, PlayerPrefs.GetInt("coins"));
		}

		[Fact]
		public void J20_TrapsAndShotsHurtTheFrozenScreenCracksAHeartHeals()
		{
			Level(31, ("currentLevel", 1), ("endure1", 1));
			Image[] hearts = Find("uiManager").GetComponent<uiManager>().hearts;
			Image blood = Find("bloodFader").GetComponent<Image>();
			Assert.Equal(4, hearts.Count(h => h.enabled));
			cellManager cell = AnyCell;
			// A pressure plate under the player: two seconds later its spikes rise; the blood fader flashes.
			GameObject spikes = Object.Instantiate(cell.trapEnemies[1], Player.position, Quaternion.identity);
			Do("wait 2.2");
			Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
			Assert.True(blood.color.a > 0);
			Object.Destroy(spikes);
			// A saw, once the half-second after a hurt has passed.
			Do("wait 0.5");
			Object.Instantiate(cell.trapEnemies[0], Player.position, Quaternion.identity);
			Do("wait 0.6");
			Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
			Assert.Equal(new[] { "fullHeart", "fullHeart", "emptyHeart", "emptyHeart" }, hearts.Take(4).Select(h => h.sprite.name));
			// An ice mage's shot freezes the player; each tap cracks the screen further, five break the ice.
			Object.Instantiate(cell.enemies3[0].GetComponent<enemyBehaviour>().projectile, Player.position, Quaternion.identity);
			Do("frames 2", "key space", "key space");
			SpriteRenderer crack = Find("crackSprite").GetComponent<SpriteRenderer>();
			Assert.True(Find("frozenText").GetComponent<Text>().enabled);
			Assert.Equal(("crack2", 0.5f), (crack.sprite.name, crack.color.a));
			Do("key space", "key space", "key space");
			Assert.Null(Find("crackSprite"));
			// A heart picked up heals one.
			Object.Instantiate(cell.enemies[0].GetComponent<enemyBehaviour>().heartDrop, Player.position, Quaternion.identity);
			Do("wait 0.2");
			Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		}

		[Fact]
		public void J21_ARunEndsUnlessAReviveIsBoughtOrWatched()
		{
			Level(31, ("currentLevel", 1), ("coins", 150));
			GameObject panel = Engine.FindAny("revivePanel");
			Image[] hearts = Find("uiManager").GetComponent<uiManager>().hearts;
			void Die() => Do("press Player gotHit", "wait 0.6", "press Player gotHit", "wait 0.6", "press Player gotHit", "wait 1.1");
			Die();
			Assert.True(panel.activeSelf && Engine.FindAny("TVOSSelector") == null);
			Assert.Equal(("100", 1), (Text("priceText"), PlayerPrefs.GetInt("isGameOver")));
			Assert.Contains("no ad revives found", Log);
			Do("press reviveManager buyRevive", "wait 1.1");
			Assert.False(panel.activeSelf);
			Assert.Equal(("50", 1, 0), (Text("coinQuantity"), PlayerPrefs.GetInt("purchaseRevives"), PlayerPrefs.GetInt("isGameOver")));
			Assert.All(hearts.Take(3), h => Assert.Equal("fullHeart", h.sprite.name));
			// The next revive costs 500, too much: the ad revives instead.
			Die();
			Assert.Equal("500", Text("priceText"));
			Do("press reviveManager watchAdForRevive", "wait 1.1");
			Assert.False(panel.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("adRevives"));
			Assert.All(hearts.Take(3), h => Assert.Equal("fullHeart", h.sprite.name));
			// Nothing left: the run ends and the experience screen follows.
			Die();
			Do("wait 1.1");
			Assert.Contains("Canceled revive.", Log);
			Assert.Equal(("experience", 1, 0), (Application.loadedLevelName, PlayerPrefs.GetInt("isGameOver"), PlayerPrefs.GetInt("lastSeed")));
		}
	}
}
