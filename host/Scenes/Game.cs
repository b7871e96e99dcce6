// The "game" scene: "mazeManager" with one cell prefab per biome, the player rig and HUD (Player.cs), the portal
// rooms. Cells are 2 units apart at y -1; the player walks at y 0, 1 unit a step, so wall faces sit 1 unit from a
// cell's centre and the probe "checkConnection" sits at the player's height.
// Other builders add their parts through the hooks below (GameFight.cs, GameLoot.cs).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Prefabs the maze hands out; the hooks fill or replace them.</summary>
		public sealed class MazeParts
		{
			public readonly List<GameObject> Enemies = new List<GameObject>(), Enemies2 = new List<GameObject>(), Enemies3 = new List<GameObject>(), TrapEnemies = new List<GameObject>();
			public readonly List<questItem> QuestItems = new List<questItem>();
			public GameObject Coin, GrillChest, CrystalParticle, PortalPipe, SurvivalPipe, ToadRoom, SurvivalRoom;
		}

		/// <summary>Monsters, trap enemies and the maze's spawn ranges (mazeManager enemyRange, trapRange, enemyTrapRange).</summary>
		static partial void AddFightPrefabs(MazeParts parts, mazeManager maze, PlayerRig rig);
		/// <summary>Coin, grill chest, quest items; portal pipes and room contents.</summary>
		static partial void AddLootPrefabs(MazeParts parts, mazeManager maze, PlayerRig rig);
		/// <summary>Per cell prefab: the jump pad ("trap"), breakable-wall behaviour.</summary>
		static partial void FillCellFight(GameObject cell, cellManager cells, MazeParts parts);
		/// <summary>Per cell prefab: the chest ("chest"), "savePeople", "jailCell" behaviour.</summary>
		static partial void FillCellLoot(GameObject cell, cellManager cells, MazeParts parts);

		/// <summary>Cell prefab names in mazeManager.cellTypes order (bossWallManager and lastBiomeType use them).</summary>
		public static readonly string[] CellNames = { "dungeonCell", "cellarCell", "hedgeCell", "templeCell", "catacombsCell", "caveCell", "ruinsCell2", "snowCell", "jungleCell2", "corridorCell" };

		static void BuildGame()
		{
			PlayerRig rig = BuildPlayer(Vector3.zero, false);
			GameObject mazeObj = Obj("mazeManager");
			mazeManager maze = Add<mazeManager>(mazeObj);
			MazeParts parts = new MazeParts();
			parts.CrystalParticle = Prefab(Obj("crystalParticle"));
			Add<ParticleSystem>(parts.CrystalParticle);
			parts.ToadRoom = PortalRoom("toadRoom", 200, true);
			parts.SurvivalRoom = PortalRoom("survivalRoom", -200, false);
			parts.PortalPipe = Pipe(Prefab(Obj("portalPipe")), false, true);
			// From the comment in setRandomEnemies: "startLevel 2, min 3, level 15 ... 13".
			maze.enemyRange = new spawnFrequency { startLevel = 2, min = 3, max = 13 };
			AddFightPrefabs(parts, maze, rig);
			AddLootPrefabs(parts, maze, rig);
			if (parts.Coin == null)
			{
				parts.Coin = Prefab(Obj("coin"));
				parts.Coin.layer = 2;
				Add<MeshRenderer>(parts.Coin);
				Add<SphereCollider>(parts.Coin, c => { c.radius = 0.25f; c.isTrigger = true; });
			}
			if (parts.GrillChest == null) parts.GrillChest = Prefab(Obj("grillChest"));
			if (parts.Enemies.Count == 0) parts.Enemies.Add(PlaceholderMonster());
			maze.cellTypes = CellNames.Select(n => CellPrefab(n, false, parts)).ToArray();
			maze.portalPipe = parts.PortalPipe; maze.survivalPipe = parts.SurvivalPipe;
			maze.toadRoom = parts.ToadRoom; maze.survivalRoom = parts.SurvivalRoom;
		}

		/// <summary>A cell prefab: floor, probe, four side colliders (enabled by addWalls), wall models, exit, chest, crystal,
		/// save people, jail, breakable walls, map pieces. <paramref name="forMenu"/> makes the menu backdrop's cell.</summary>
		internal static GameObject CellPrefab(string name, bool forMenu, MazeParts parts)
		{
			GameObject cell = Prefab(Obj(name));
			Transform t = cell.transform;
			GameObject floor = Obj("floor", t, new Vector3(0, -0.1f, 0));
			floor.tag = "Ground";
			Box(floor, new Vector3(2, 0.1f, 2));
			Add<MeshRenderer>(floor, r => r.sharedMaterial = Material(name + "Floor"));

			GameObject probe = Obj("checkConnection", t, new Vector3(0, 1, 0));
			probe.tag = "CellCheck";
			Box(probe, new Vector3(0.5f, 0.5f, 0.5f), true);
			checkConnection check = Add<checkConnection>(probe, c => c.isForMenu = forMenu);

			// Sides in cellManager order: left (-X), right (+X), up (+Z), down (-Z).
			Vector3[] sidePos = { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 1, -1) };
			string[] sides = { "left", "right", "up", "down" };
			Collider[] colliders = new Collider[4];
			GameObject[][] walls = new GameObject[4][];
			GameObject[] broken = new GameObject[4], mapWalls = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				Vector3 across = i < 2 ? new Vector3(0.1f, 2.4f, 2.1f) : new Vector3(2.1f, 2.4f, 0.1f);
				GameObject side = Obj(sides[i] + "Collider", t, sidePos[i]);
				side.tag = "Terrain";
				colliders[i] = Box(side, across);
				colliders[i].enabled = false;
				GameObject wall = Obj(sides[i] + "Wall0", t, sidePos[i]);
				Add<MeshRenderer>(wall, r => r.sharedMaterial = Material(name + "Wall"));
				wall.SetActive(false);
				walls[i] = new[] { wall };
				// A cracked wall stands inside its dead end, its face 1.13 from the middle of the next cell: a player walking up
				// stops there, since it steps on only while the wall ahead is farther than 1.15.
				broken[i] = Obj("brokenWall" + i, t, sidePos[i] * 0.82f + new Vector3(0, 0.2f, 0));
				broken[i].tag = "Door";
				Box(broken[i], i < 2 ? new Vector3(0.1f, 2.4f, 2) : new Vector3(2, 2.4f, 0.1f));
				Add<MeshRenderer>(broken[i]);
				broken[i].SetActive(false);
				Vector3 m = sidePos[i] * 0.5f;
				mapWalls[i] = MapPiece("mapWall" + i, t, new Vector3(m.x, -2, m.z), null);
			}
			GameObject mapCrystal = MapPiece("mapCrystal", t, new Vector3(0, -2, 0), Material("mapSquare"));

			// The exit's collider is three levels down, so exitManager can reach the cell as parent.parent.parent.
			GameObject exit = Obj("exit", t);
			GameObject stairs = Obj("stairs", exit.transform);
			Add<MeshRenderer>(stairs);
			GameObject exitCollider = Obj("exitManager", stairs.transform, new Vector3(0, 1, 0));
			exitCollider.tag = "Event";
			Box(exitCollider, new Vector3(0.8f, 2.4f, 0.8f));
			Add<exitManager>(exitCollider);
			exit.SetActive(false);

			GameObject chest = Obj("chest", t, new Vector3(0, 1, 0));
			chest.tag = "Event";
			Box(chest, new Vector3(0.8f, 0.8f, 0.8f)).enabled = false;
			SoundEffects(chest);
			chest.SetActive(false);

			GameObject crystal = Obj("crystal", t, new Vector3(0, 1, 0));
			crystal.tag = "Event";
			Add<SphereCollider>(crystal, c => { c.radius = 0.35f; c.enabled = false; });
			SoundEffects(crystal);
			GameObject crystalModel = Obj("crystalModel", crystal.transform);
			Add<MeshRenderer>(crystalModel);
			Add<crystalPickup>(crystal, c => { c.crystalModel = crystalModel; c.cell = cell; c.particle = parts?.CrystalParticle; c.crystalSound = Clip("crystal"); });
			crystal.SetActive(false);

			GameObject savePeople = Obj("savePeople", t, new Vector3(0, 1, 0));
			savePeople.SetActive(false);
			GameObject jail = Obj("jailCell", t, new Vector3(0, 1, 0));
			jail.tag = "Door";
			Box(jail, new Vector3(2, 2.4f, 0.1f));
			Add<MeshRenderer>(jail);
			jail.SetActive(false);

			cellManager cm = Add<cellManager>(cell, c =>
			{
				c.leftWalls = walls[0]; c.rightWalls = walls[1]; c.upWalls = walls[2]; c.downWalls = walls[3];
				c.leftCollider = colliders[0]; c.rightCollider = colliders[1]; c.upCollider = colliders[2]; c.downCollider = colliders[3];
				c.exit = exit; c.floor = floor; c.crystal = crystal; c.chest = chest; c.mapWalls = mapWalls; c.mapCrystal = mapCrystal;
				c.jailCell = jail; c.checkConn = check; c.isForMenu = forMenu; c.savePeople = savePeople; c.brokenWalls = broken;
				c.corridor = name == "corridorCell";
				if (parts == null) return;
				c.coinPrefab = parts.Coin; c.grillChest = parts.GrillChest; c.questItems = parts.QuestItems.ToArray();
				c.enemies = parts.Enemies.ToArray(); c.enemies2 = parts.Enemies2.ToArray(); c.enemies3 = parts.Enemies3.ToArray(); c.trapEnemies = parts.TrapEnemies.ToArray();
			});
			if (parts != null)
			{
				FillCellFight(cell, cm, parts);
				FillCellLoot(cell, cm, parts);
			}
			return cell;
		}

		/// <summary>A plain monster until the fight builder gives real ones: it wanders, shows on the radar, dies to a touch.</summary>
		/// <summary>A minimap piece under a cell, hidden until the cell's map is shown.</summary>
		static GameObject MapPiece(string name, Transform cell, Vector3 at, Material material)
		{
			GameObject piece = Obj(name, cell, at);
			Add<MeshRenderer>(piece, r => r.sharedMaterial = material);
			piece.SetActive(false);
			return piece;
		}

		static GameObject PlaceholderMonster()
		{
			GameObject monster = Prefab(Obj("monster"));
			monster.tag = "Enemy";
			Box(monster, new Vector3(0.6f, 2.4f, 0.6f), true);
			SoundEffects(monster);
			GameObject icon = Obj("mapIcon", monster.transform, new Vector3(0, -2, 0));
			Add<MeshRenderer>(icon);
			icon.SetActive(false);
			GameObject particle = Prefab(Obj("monsterDeath"));
			Add<ParticleSystem>(particle);
			Add<enemyBehaviour>(monster, e => { e.mapIcon = icon; e.deathParticle = particle; e.deathSound = Clip("monsterDeath", 0.5f); });
			return monster;
		}

		/// <summary>A pipe: tapped (tag Event) within reach; its collider reaches the player's height from the cell floor.</summary>
		static GameObject Pipe(GameObject pipe, bool exitPipe, bool toad)
		{
			pipe.tag = "Event";
			Add<BoxCollider>(pipe, c => { c.size = new Vector3(0.8f, 2.4f, 0.8f); c.center = new Vector3(0, 1, 0); });
			SoundEffects(pipe);
			Add<MeshRenderer>(pipe);
			Add<portalPipe>(pipe, p => { p.exitPipe = exitPipe; p.forToad = toad; p.forSurvival = !toad; p.pipeSound = Clip("pipe"); });
			return pipe;
		}

		/// <summary>A portal room around (x, 0, 0), inactive until mazeManager opens it: a floor, walls and the pipe back.
		/// The player arrives at (x, 0, 0) facing +Z, with the exit pipe ahead.</summary>
		static GameObject PortalRoom(string name, float x, bool toad)
		{
			GameObject room = Obj(name, null, new Vector3(x, 0, 0));
			Transform t = room.transform;
			GameObject floor = Obj("floor", t, new Vector3(0, -1.1f, 2));
			floor.tag = "Ground";
			Box(floor, new Vector3(6, 0.1f, 8));
			foreach (var (pos, size) in new[] { (new Vector3(-3, 0, 2), new Vector3(0.1f, 2.4f, 8)), (new Vector3(3, 0, 2), new Vector3(0.1f, 2.4f, 8)),
				(new Vector3(0, 0, 6), new Vector3(6, 2.4f, 0.1f)), (new Vector3(0, 0, -2), new Vector3(6, 2.4f, 0.1f)) })
			{
				GameObject wall = Obj("wall", t, pos);
				wall.tag = "Terrain";
				Box(wall, size);
			}
			Pipe(Obj("exitPipe", t, new Vector3(0, -1, 4)), true, toad);
			room.SetActive(false);
			return room;
		}
	}
}
