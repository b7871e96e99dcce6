// The "boss" scene (J28): an arena of bossCellManager cells that bossWallManager walls in for the last biome, the
// entrance door and startTrigger, "Bosses" (bossSpawner with one placeholder boss per biome), "Objects" (exit door,
// boss chest and its chestSpawner, fireworks), the exit cell, and the player rig with its HUD.
// Layout (cells 2 units apart at y -1, as in "game"): the player starts at (0,0,0) facing +Z, walks a corridor, passes
// the entrance door (z 3) and the start trigger into a 3x3 arena (x 0..4, z 4..8) and stops at the exit door (z 9);
// the boss stands at (4,1,8) facing -X along that row (dir 0; the medusa turns there from dir 3). The exit is at
// (0,0,10) behind the exit door.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Boss roots in bossSpawner.bosses order: the biome index bossWallManager maps lastBiomeType to.</summary>
		public static readonly string[] BossNames = { "skeleton", "medusa", "slime", "spider", "dragon", "eyeball", "stoneStatue", "yeti" };
		/// <summary>The biomes in bossWallManager's index order (names of the biomeWalls entries).</summary>
		static readonly string[] BossBiomes = { "dungeon", "temple", "hedge", "cellar", "cave", "catacombs", "ruins", "snow" };
		static readonly Vector3 BossAt = new Vector3(4, 1, 8);

		static void BuildBoss()
		{
			PlayerRig rig = BuildPlayer(Vector3.zero, true);
			rig.Controls.canStart = rig.DpadControls.canStart = true;
			reviveManager revive = GameObject.Find("reviveManager")?.GetComponent<reviveManager>();
			if (revive != null) revive.bossRevive = true;
			Add<mazeManager>(Obj("mazeManager"), m => m.boss = true);

			// Cells: (x, z, left, right, up, down wall, exit). Corridor, 3x3 arena (entrance below x0z4, exit door above x0z8), exit cell.
			var layout = new List<(int x, int z, bool l, bool r, bool u, bool d, bool exit)> { (0, 0, true, true, false, true, false), (0, 2, true, true, false, false, false) };
			for (int x = 0; x <= 4; x += 2)
				for (int z = 4; z <= 8; z += 2)
					layout.Add((x, z, x == 0, x == 4, z == 8 && x != 0, z == 4 && x != 0, false));
			layout.Add((0, 10, true, true, true, false, true));
			GameObject room = Obj("Room");
			wallCell[] cells = layout.Select(c => new wallCell { obj = BossCell(room.transform, c.x, c.z), left = c.l, right = c.r, up = c.u, down = c.d, exit = c.exit }).ToArray();
			GameObject[] decor = BossBiomes.Select(b => { GameObject d = Obj(b + "Decor"); d.SetActive(false); return d; }).ToArray();
			Add<bossWallManager>(Obj("bossWallManager"), w => { w.cells = cells; w.biomeObjects = decor; });

			// The exit three levels below its cell, as exitManager.unlockMap expects.
			GameObject stairs = Obj("stairs", Obj("exit", cells.Last().obj.transform).transform);
			GameObject exit = Obj("exitManager", stairs.transform, new Vector3(0, 1, 0));
			exit.tag = "Event";
			Box(exit, new Vector3(0.8f, 2.4f, 0.8f));
			Add<exitManager>(exit);

			Transform canvas = rig.Canvas;
			Text bossTextLabel = Label("bossText", canvas, "", 0, 300);
			SoundEffects(bossTextLabel.gameObject);
			Add<bossText>(bossTextLabel.gameObject, b => b.sound = Clip("bossLetter"));
			Text levelText = Label("levelText", canvas, "", 0, 500);
			levelText.color = new Color(1, 1, 1, 0);
			Text beatBossText = Label("beatBossText", canvas, "Beat boss!", 0, 500);
			beatBossText.enabled = false;

			GameObject entrance = BossDoor("entranceDoor", null, new Vector3(0, 0, 3), false);
			GameObject start = Obj("startTrigger", null, new Vector3(0, 0, 4.2f));
			start.layer = 2;
			Box(start, new Vector3(1.8f, 2.4f, 1.4f), true);

			GameObject bosses = Obj("Bosses");
			BossParts parts = new BossParts();
			GameObject[] roots = { Skeleton(parts), Medusa(parts), Slime(parts), Spider(parts), Dragon(parts), Eyeball(parts), StoneStatue(parts), Yeti(parts) };
			foreach (GameObject b in roots) { b.transform.SetParent(bosses.transform, true); b.SetActive(false); }
			Add<bossSpawner>(bosses, s =>
			{
				s.bosses = roots.Select(b => new bossClass { name = b.name, obj = b }).ToArray();
				s.levelText = levelText; s.beatBossText = beatBossText;
			});
			Transform objects = Obj("Objects").transform;
			GameObject exitDoor = BossDoor("exitDoor", objects, new Vector3(0, 0, 9), true);
			Add<startTrigger>(start, t => { t.boss = bosses; t.startObjs = new[] { bossTextLabel.gameObject, entrance, exitDoor }; });
			GameObject chestPrefab = Prefab(BossChest(rig));
			GameObject chest = BossChest(rig);
			chest.transform.SetParent(objects, false);
			chest.transform.position = new Vector3(2, 0, 4);
			GameObject spawner = Obj("chestSpawner", objects);
			Add<chestSpawner>(spawner, c => { c.target = chest; c.spawnObj = chestPrefab; });
			chest.GetComponent<chestManager>().bossSpawner = spawner;
			for (int i = 0; i < 3; i++)
			{
				GameObject f = Obj("fireworks" + i, objects, new Vector3(i * 2, 3, 9));
				Add<ParticleSystem>(f, p => p.playOnAwake = false);
				SoundEffects(f, a => a.clip = Clip("firework"));
				Add<fireworks>(f, w => w.delay = i * 0.5f);
			}
		}

		/// <summary>A bossCellManager cell: one floor (tag Ground) per biome, the four side colliders (tag Terrain, enabled by
		/// spawnWalls) and one wall model per side and biome, all off until bossWallManager picks the biome.</summary>
		static GameObject BossCell(Transform room, int x, int z)
		{
			GameObject cell = Obj("x" + x + "z" + z, room, new Vector3(x, -1, z));
			Transform t = cell.transform;
			GameObject[] floors = BossBiomes.Select(b =>
			{
				GameObject floor = Obj(b + "Floor", t, new Vector3(0, -0.1f, 0));
				floor.tag = "Ground";
				Box(floor, new Vector3(2, 0.1f, 2));
				Add<MeshRenderer>(floor, r => r.sharedMaterial = Material(b + "Floor"));
				floor.SetActive(false);
				return floor;
			}).ToArray();
			Vector3[] sidePos = { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 1, -1) };
			string[] sides = { "left", "right", "up", "down" };
			Collider[] colliders = new Collider[4];
			biomeWalls[][] walls = new biomeWalls[4][];
			for (int i = 0; i < 4; i++)
			{
				GameObject side = Obj(sides[i] + "Collider", t, sidePos[i]);
				side.tag = "Terrain";
				colliders[i] = Box(side, i < 2 ? new Vector3(0.1f, 2.4f, 2.1f) : new Vector3(2.1f, 2.4f, 0.1f));
				colliders[i].enabled = false;
				int s = i;
				walls[i] = BossBiomes.Select(b =>
				{
					GameObject wall = Obj(sides[s] + "Wall_" + b, t, sidePos[s]);
					Add<MeshRenderer>(wall, r => r.sharedMaterial = Material(b + "Wall"));
					wall.SetActive(false);
					return new biomeWalls { name = b, walls = new[] { wall } };
				}).ToArray();
			}
			Add<bossCellManager>(cell, c =>
			{
				c.leftWalls = walls[0]; c.rightWalls = walls[1]; c.upWalls = walls[2]; c.downWalls = walls[3];
				c.leftCollider = colliders[0]; c.rightCollider = colliders[1]; c.upCollider = colliders[2]; c.downCollider = colliders[3];
				c.floors = floors;
			});
			return cell;
		}

		/// <summary>A door across the corridor at <paramref name="at"/>: its collider blocks while shut; the hinge swings.</summary>
		static GameObject BossDoor(string name, Transform parent, Vector3 at, bool exitDoor)
		{
			GameObject door = Obj(name, parent, at);
			door.tag = "Terrain";
			Box(door, new Vector3(2, 2.4f, 0.1f));
			SoundEffects(door);
			GameObject hinge = Obj("doorHinge", door.transform, new Vector3(-1, 0, 0));
			Add<MeshRenderer>(Obj("door", hinge.transform, new Vector3(1, 0, 0)));
			Add<bossDoor>(door, d => { d.doorHinge = hinge; d.openSound = Clip("doorOpen"); d.closeSound = Clip("doorClose"); d.exitDoor = exitDoor; });
			return door;
		}

		/// <summary>The boss chest (tag Event): the loot builder's chest with one rising model per player weapon, no coins.</summary>
		static GameObject BossChest(PlayerRig rig)
		{
			GameObject chest = Obj("bossChest");
			chest.tag = "Event";
			Box(chest, new Vector3(0.8f, 0.8f, 0.8f)).enabled = false;
			SoundEffects(chest);
			FillChest(chest, rig.Weapons.weapons, c => { c.bossChest = true; c.rewards = new GameObject[0]; c.bunny = c.bunnyParticle = null; });
			return chest;
		}

		/// <summary>Prefabs the bosses share: the bar, the "+50" popup and the particles.</summary>
		sealed class BossParts
		{
			public readonly RectTransform Bar;
			public readonly GameObject Popup, Death = BossParticle("bossDeathParticle"), Spawn = BossParticle("spawnParticle"), Hit = BossParticle("hitParticle");
			public readonly Material HitMaterial = Material("enemyHit");

			public BossParts()
			{
				GameObject bar = Prefab(Ui("bossBar", null));
				Add<Image>(bar);
				GameObject fill = Ui("bar", bar.transform);
				Add<Image>(fill);
				Add<bossBar>(bar, b => b.bar = Rect(fill));
				Bar = Rect(bar);
				Popup = Prefab(Ui("xpPopup", null));
				Add<Text>(Popup, t => t.fontSize = 60);
				Add<uiXpPopup>(Popup);
			}
		}

		static GameObject BossParticle(string name) { GameObject p = Prefab(Obj(name)); Add<ParticleSystem>(p); return p; }

		/// <summary>A projectile prefab: a trigger sphere on a rigidbody, with or without gravity. Projectiles, hitboxes and
		/// trigger volumes sit on layer 2 (Ignore Raycast), so the player's and the bosses' sight rays pass them.</summary>
		static GameObject BossShot(string name, float radius, bool gravity)
		{
			GameObject shot = Prefab(Obj(name));
			shot.layer = 2;
			Add<Rigidbody>(shot, r => r.useGravity = gravity);
			Add<SphereCollider>(shot, c => { c.radius = radius; c.isTrigger = true; });
			Add<MeshRenderer>(shot);
			return shot;
		}

		static GameObject BossEnemyShot(string name, float radius, bool gravity, GameObject particle)
		{
			GameObject shot = BossShot(name, radius, gravity);
			Add<enemyProjectile>(shot, p => p.particle = particle);
			return shot;
		}

		/// <summary>A trigger hitbox under <paramref name="parent"/> that hurts the player on contact (spikeHit alwaysCollide).</summary>
		static GameObject BossHitbox(string name, Transform parent, Vector3 at, Vector3 size)
		{
			GameObject box = Obj(name, parent, at);
			box.layer = 2;
			Box(box, size, true);
			Add<spikeHit>(box, s => s.alwaysCollide = true);
			return box;
		}

		/// <summary>A boss root at BossAt: tag Boss, collider, kinematic rigidbody, AudioSource, bossManager, a model with its
		/// Animator (the behaviours' bossAnimator).</summary>
		static GameObject BossRoot(string name, BossParts parts, out Animator animator)
		{
			GameObject boss = Obj(name, null, BossAt);
			boss.tag = "Boss";
			Box(boss, new Vector3(1.5f, 2.4f, 1.5f));
			Add<Rigidbody>(boss, r => { r.isKinematic = true; r.useGravity = false; });
			SoundEffects(boss);
			GameObject model = Obj("model", boss.transform);
			Material mat = Material(name);
			Add<MeshRenderer>(model, r => r.material = mat);
			animator = Add<Animator>(model);
			Add<bossManager>(boss, m =>
			{
				m.hurtSound = Clip("bossHurt"); m.deathSound = Clip("bossDeath"); m.deathParticle = parts.Death; m.barObj = parts.Bar;
				m.enemyHit = parts.HitMaterial; m.bossModels = new[] { new bossModel { obj = model, mat = mat } }; m.xpPopup = parts.Popup;
			});
			return boss;
		}

		static Transform BossPoint(string name, Transform parent, Vector3 local) => Obj(name, parent, local).transform;

		/// <summary>A monster that walks the grid (enemyBehaviour) and hurts the player on contact (trigger, tag Enemy).</summary>
		static GameObject WalkingEnemy(string name, Transform parent, Vector3 at, Action<enemyBehaviour> init)
		{
			GameObject enemy = Obj(name, parent, at);
			enemy.tag = "Enemy";
			Box(enemy, new Vector3(0.6f, 2.4f, 0.6f), true);
			SoundEffects(enemy);
			MeshRenderer model = Add<MeshRenderer>(Obj(name + "Model", enemy.transform));
			GameObject death = Prefab(Obj(name + "Death"));
			Add<ParticleSystem>(death);
			Add<enemyBehaviour>(enemy, e =>
			{
				e.models = new Renderer[] { model }; e.deathParticle = death; e.deathSound = Clip(name + "Death", 0.5f); e.enemyHit = Material("enemyHit");
				init(e);
			});
			return enemy;
		}

		static GameObject Skeleton(BossParts parts)
		{
			GameObject boss = BossRoot("skeleton", parts, out Animator anim);
			GameObject bone = BossShot("bone", 0.25f, false);
			Add<boneProjectile>(bone, b => b.breakParticle = parts.Hit);
			Collider sword = BossHitbox("sword", boss.transform, new Vector3(-1.5f, -1, 0), new Vector3(2.5f, 0.6f, 1)).GetComponent<Collider>();
			sword.enabled = false;
			Add<skeletonBehaviour>(boss, s =>
			{
				s.bossAnimator = anim; s.projectile = bone; s.spawnParticle = parts.Spawn; s.spawnPos = BossPoint("spawnPos", boss.transform, new Vector3(-1, -1, 0));
				s.swordCollider = sword; s.swordSound = Clip("sword"); s.boneSound = Clip("bones");
			});
			return boss;
		}

		static GameObject Slime(BossParts parts)
		{
			GameObject boss = BossRoot("slime", parts, out _);
			Add<Animator>(boss);
			GameObject splat = Prefab(Obj("splat"));
			splat.layer = 2;
			Box(splat, new Vector3(1.6f, 0.2f, 1.6f), true);
			Add<slimeTrap>(splat, s => s.splatParticle = parts.Hit);
			GameObject ball = Prefab(Obj("slimeBall"));
			Add<MeshRenderer>(ball);
			Add<slimeBall>(ball, b => { b.splat = splat; b.splatParticle = parts.Hit; });
			// Floor spots in four arena cells (the player's way in along x 0 stays clear up to the last row).
			Vector3[] spots = { new Vector3(0, -1, 8), new Vector3(2, -1, 8), new Vector3(2, -1, 6), new Vector3(4, -1, 4) };
			GameObject[] targets = spots.Select((p, i) => Obj("trapTarget" + i, boss.transform, p - BossAt)).ToArray();
			Add<slimeBehaviour>(boss, s => { s.trapTargets = targets; s.slimeBall = ball; s.squishSound = Clip("squish"); s.shootSound = Clip("slimeShoot"); });
			return boss;
		}

		static GameObject Spider(BossParts parts)
		{
			GameObject boss = BossRoot("spider", parts, out Animator anim);
			Add<spiderBehaviour>(boss, s =>
			{
				s.bossAnimator = anim; s.projectile = BossEnemyShot("web", 0.3f, false, parts.Hit); s.spawnPos = BossPoint("spawnPos", boss.transform, new Vector3(-1, -1, 0));
				s.upSound = Clip("spiderUp"); s.attackSound = Clip("spiderAttack"); s.hurtSound = Clip("spiderHurt");
			});
			return boss;
		}

		static GameObject Yeti(BossParts parts)
		{
			GameObject boss = BossRoot("yeti", parts, out Animator anim);
			Collider swipe = BossHitbox("swipe", boss.transform, new Vector3(-1.5f, -1, 0), new Vector3(2.5f, 0.6f, 1)).GetComponent<Collider>();
			swipe.enabled = false;
			// Where a snowball drops for each facing: above the cell two cells ahead of the yeti.
			Vector3[] ahead = { new Vector3(-4, 0, 0), new Vector3(0, 0, 4), new Vector3(4, 0, 0), new Vector3(0, 0, -4) };
			Transform[] spawns = ahead.Select((a, i) => BossPoint("spawnPos" + i, boss.transform, a + new Vector3(0, 2, 0))).ToArray();
			Add<yetiBehaviour>(boss, y =>
			{
				y.bossAnimator = anim; y.projectile = BossEnemyShot("snowball", 0.4f, true, parts.Hit); y.spawnParticle = parts.Spawn; y.spawnPos = spawns;
				y.swipeCollider = swipe; y.swipeSound = Clip("swipe"); y.snowballSound = Clip("snowball");
			});
			return boss;
		}

		static GameObject Dragon(BossParts parts)
		{
			GameObject boss = BossRoot("dragon", parts, out Animator anim);
			GameObject bite = BossHitbox("bite", boss.transform, new Vector3(-1.5f, -1, 0), new Vector3(1.5f, 0.6f, 1));
			bite.SetActive(false);
			GameObject flame = BossHitbox("flameThrower", boss.transform, new Vector3(-2.5f, -1, 0), new Vector3(5, 0.6f, 1));
			Add<ParticleSystem>(flame);
			flame.SetActive(false);
			GameObject sound = Obj("flameSound", boss.transform);
			SoundEffects(sound, a => { a.clip = Clip("flame", 2); a.loop = true; });
			Add<flameSound>(sound);
			Add<dragonBehaviour>(boss, d =>
			{
				d.bossAnimator = anim; d.biteCollider = bite; d.flameThrowers = new[] { flame }; d.flameSound = sound;
				d.attackSound = Clip("dragonBite"); d.startFlameSound = Clip("dragonFlame"); d.hurtSound = Clip("dragonHurt");
			});
			return boss;
		}

		static GameObject Medusa(BossParts parts)
		{
			GameObject boss = BossRoot("medusa", parts, out Animator anim);
			// Minions: plain monsters that walk the arena and hurt on contact.
			GameObject minion = Prefab(WalkingEnemy("minion", null, Vector3.zero, e => e.forBoss = true));
			// Spawn points in the arena, one per facing.
			Vector3[] spots = { new Vector3(4, 0, 6), new Vector3(2, 0, 8), new Vector3(2, 0, 6), new Vector3(2, 0, 4) };
			Add<medusaBehaviour>(boss, m =>
			{
				// From dir 3 its first turn (no attack) ends facing -X, down the row the player comes to.
				m.dir = 3; m.bossAnimator = anim; m.enemyLimit = new GameObject[3]; m.enemyPrefab = minion;
				m.spawnTargets = spots.Select((p, i) => BossPoint("spawnTarget" + i, boss.transform, p - BossAt)).ToArray();
				m.projectile = BossEnemyShot("stone", 0.3f, false, parts.Hit); m.spawnPos = BossPoint("spawnPos", boss.transform, new Vector3(-0.8f, -1, 0));
				m.particlePos = BossPoint("particlePos", boss.transform, new Vector3(-0.8f, 0, 0)); m.spitParticle = parts.Spawn;
				m.spitSound = Clip("spit"); m.stoneSound = Clip("stone");
			});
			return boss;
		}

		static GameObject StoneStatue(BossParts parts)
		{
			GameObject boss = BossRoot("stoneStatue", parts, out Animator anim);
			GameObject wave = Prefab(Obj("shockwave"));
			wave.layer = 2;
			Add<Rigidbody>(wave, r => r.useGravity = false);
			Box(wave, new Vector3(0.6f, 0.5f, 1.6f), true);
			Add<enemyProjectile>(wave, p => { p.particle = parts.Hit; p.destroyOnGround = false; });
			// Pressure plates on the floor of two arena cells: spikes rise two seconds after the player steps on one.
			GameObject[] plates = new[] { new Vector3(2, -1, 6), new Vector3(4, -1, 4) }.Select((p, i) =>
			{
				GameObject plate = Obj("pressurePlate" + i, boss.transform, p - BossAt);
				plate.layer = 2;
				Box(plate, new Vector3(1.6f, 0.3f, 1.6f), true);
				SoundEffects(plate);
				GameObject spikes = BossHitbox("spikes", plate.transform, new Vector3(0, 0.6f, 0), new Vector3(1.6f, 1.2f, 1.6f));
				Add<pressurePlate>(plate, s => { s.spikes = spikes.transform; s.spikesCollider = spikes.GetComponent<Collider>(); s.endPos = 0.3f; s.spikeSound = Clip("spikes"); s.plateSound = Clip("plate"); });
				return plate;
			}).ToArray();
			Add<stoneStatueBehaviour>(boss, s => { s.bossAnimator = anim; s.pressurePlates = plates; s.projectile = wave; s.spawnPos = BossPoint("spawnPos", boss.transform, new Vector3(-1, -1, 0)); });
			return boss;
		}

		static GameObject Eyeball(BossParts parts)
		{
			GameObject boss = BossRoot("eyeball", parts, out _);
			// The beam sweeps the row the eye stands in at the player's height once the eye is down at y 1.
			GameObject laser = Obj("laser", boss.transform, new Vector3(0, -1, 0));
			laser.layer = 2;
			Box(laser, new Vector3(8.4f, 0.2f, 0.2f), true);
			Add<eyeLaser>(laser);
			laser.SetActive(false);
			Add<eyeballBehaviour>(boss, e => e.laser = laser);
			return boss;
		}
	}
}
