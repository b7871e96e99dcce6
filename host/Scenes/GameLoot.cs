// The loot side of the "game" scene: chests (gold chest, grill), jail doors and prisoners in every cell prefab (J22),
// the quest book, quest monster and quest text (J23), the toad room and the bunny (J26), the survival pipe, banner
// and room (J27). Chests and the toad throw the fight builder's pickups (Pickup).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		// Made by AddLootPrefabs for the cell prefabs that follow it.
		static GameObject[] lootRewards;
		static GameObject lootBunny, lootParticle, lootPopup;
		static weapon[] lootWeapons;

		static partial void AddLootPlayer(PlayerRig rig)
		{
			Text quest = Label("questUI", rig.Canvas, "", 0, 300);
			quest.enabled = false;
			Add<questUI>(quest.gameObject);
		}

		static partial void AddLootPrefabs(MazeParts parts, mazeManager maze, PlayerRig rig)
		{
			lootWeapons = rig.Weapons.weapons;
			lootParticle = Prefab(Obj("lootParticle"));
			Add<ParticleSystem>(lootParticle);
			lootRewards = new[] { parts.Coin ?? Pickup("coin"), Pickup("key"), Pickup("health") };
			lootPopup = Prefab(Obj("savedPopup"));
			Add<TextMesh>(lootPopup);
			Add<textPopup>(lootPopup);
			lootBunny = Creature("bunny", "Player", null, Vector3.zero, e => e.bunny = true);
			parts.QuestItems.Add(new questItem { id = "skeletons", @object = Creature("questSkeleton", "Enemy", null, Vector3.zero, e => { e.questItem = true; e.questId = "skeleton"; }) });

			GameObject grill = parts.GrillChest = Prefab(Obj("grillChest"));
			grill.tag = "Event";
			Box(grill, new Vector3(0.8f, 0.8f, 0.8f)).enabled = false;
			SoundEffects(grill);
			Add<MeshRenderer>(grill);
			Transform lid = Obj("hinge", grill.transform, new Vector3(0, 0.2f, -0.4f)).transform;
			GameObject fish = Obj("fish", grill.transform, new Vector3(0, 0.3f, 0));
			Add<MeshRenderer>(fish);
			ParticleSystem fire = Add<ParticleSystem>(Obj("grillFire", grill.transform));
			Add<grillManager>(grill, g => { g.chestHinge = lid; g.fish = fish; g.openSound = Clip("grillOpen"); g.sizzleSound = Clip("sizzle"); g.grillFire = fire; });

			// The toad waits in its room; the player lands 2 units in front of it.
			Creature("toad", "Enemy", parts.ToadRoom.transform, new Vector3(0, 0, 2), e => { e.toad = true; e.questItem = true; e.health = 10; e.speed = 1; e.coinDrop = lootRewards[0]; });

			// Survival: the entry pipe with its shop keeper, the pay banner and wave text, then the room.
			GameObject pipe = parts.SurvivalPipe = Prefab(Obj("survivalPipe"));
			pipe.tag = "Event";
			Add<BoxCollider>(pipe, c => { c.size = new Vector3(0.8f, 2.4f, 0.8f); c.center = new Vector3(0, 1, 0); });
			SoundEffects(pipe);
			Add<MeshRenderer>(pipe);
			GameObject keeper = Obj("shopKeeper", pipe.transform, new Vector3(0, 1, 0));
			Add<MeshRenderer>(keeper);
			Add<survivalPortal>(pipe, p => { p.forSurvival = true; p.pipeSound = Clip("pipe"); p.shopKeeper = keeper.transform; });

			GameObject banner = Ui("survivalBanner", rig.Canvas, 0, 200);
			SoundEffects(banner);
			Image[] boxes = { Picture("acceptBox", banner.transform, -200, -150), Picture("rejectBox", banner.transform, 200, -150) };
			Text[] answers = { Label("acceptText", boxes[0].transform, "YES"), Label("rejectText", boxes[1].transform, "NO") };
			Text title = Label("bannerTitle", banner.transform);
			Add<survivalBanner>(banner, b => { b.images = boxes; b.texts = answers; b.title = title; b.blipSound = Clip("blip"); });
			Text waveText = Label("waveText", rig.Canvas, "", 0, 500);
			waveText.enabled = false;

			Transform room = parts.SurvivalRoom.transform;
			GameObject door = Obj("jailDoor", room, new Vector3(0, 0, 3));
			door.tag = "Door";
			Box(door, new Vector3(6, 2.4f, 0.1f));
			JailDoor(door);
			GameObject manager = Obj("survivalManager", room);
			SoundEffects(manager);
			GameObject[] waves = new[] { parts.Enemies, parts.Enemies2, parts.Enemies3 }.Select(l => l.Count > 0 ? l[0] : parts.Enemies[0]).ToArray();
			GameObject[] spawners = new[] { -2f, 2f }.Select(x =>
			{
				GameObject s = Obj("survivalSpawner", room, new Vector3(x, 0, 1));
				SoundEffects(s);
				ParticleSystem smoke = Add<ParticleSystem>(Obj("spawnParticle", s.transform));
				Add<survivalSpawner>(s, sp => { sp.spawnTarget = s.transform; sp.enemies = waves; sp.survivalManager = manager; sp.particle = smoke; sp.spawnSound = Clip("spawn"); sp.startSpawnSound = Clip("startSpawn"); });
				return s;
			}).ToArray();
			Add<survivalManager>(manager, m => { m.jailDoors = new[] { door }; m.spawners = spawners; m.waveText = waveText; m.newWaveSound = Clip("newWave"); });
			GameObject trigger = Obj("survivalTrigger", room, new Vector3(0, 0, 1));
			Box(trigger, new Vector3(6, 2.4f, 0.4f), true);
			Add<survivalTrigger>(trigger, t => t.manager = manager);

			// A dart trap: the plate in the middle of the room fires across it from the left wall.
			GameObject dart = Prefab(Obj("dart"));
			dart.tag = "EnemyProjectile";
			Box(dart, new Vector3(0.1f, 0.1f, 0.4f), true);
			Add<Rigidbody>(dart, r => r.useGravity = false);
			Add<MeshRenderer>(dart);
			Add<enemyProjectile>(dart, p => p.particle = lootParticle);
			GameObject shooter = Obj("dartSpawner", room, new Vector3(-2.9f, 0, 2));
			shooter.transform.eulerAngles = new Vector3(0, 90, 0);
			SoundEffects(shooter);
			Add<dartSpawner>(shooter, d => { d.dartProjectile = dart; d.shotSound = Clip("dart"); });
			GameObject plate = Obj("pressurePlate", room, new Vector3(0, -1, 2));
			Box(plate, new Vector3(0.8f, 0.1f, 0.8f), true);
			SoundEffects(plate);
			Add<survivalPressurePlate>(plate, p => { p.plateSound = Clip("plate"); p.dartSpawners = new[] { shooter }; });
		}

		static partial void FillCellLoot(GameObject cell, cellManager cells, MazeParts parts)
		{
			Transform t = cell.transform;
			FillChest(t.Find("chest").gameObject, lootWeapons);

			GameObject prisoners = t.Find("savePeople").gameObject;
			prisoners.tag = "Event";
			Box(prisoners, new Vector3(0.8f, 2.4f, 0.8f));
			SoundEffects(prisoners);
			people[] soldiers = Enumerable.Range(0, 2).Select(i =>
			{
				GameObject soldier = Obj("soldier" + i, prisoners.transform);
				Add<MeshRenderer>(soldier);
				return new people { obj = soldier, anim = Add<Animator>(soldier) };
			}).ToArray();
			Add<savePeople>(prisoners, s => { s.peopleModels = soldiers; s.xpPopup = lootPopup; s.saveSound = Clip("saved"); });
			JailDoor(t.Find("jailCell").gameObject);
		}

		/// <summary>Makes a "chest" object (tag Event, disabled BoxCollider, AudioSource) a chest: base, lid on a hinge, one
		/// hidden model per player weapon (same order; the Bow and Crossbow need "archer1", the Torch "vision1", the grill's
		/// fish at 11 is never in a chest) and the quest book.</summary>
		internal static chestManager FillChest(GameObject chest, weapon[] weapons, Action<chestManager> init = null)
		{
			Transform c = chest.transform;
			GameObject bottom = Obj("bottom", c);
			Add<MeshFilter>(bottom);
			Add<MeshRenderer>(bottom);
			GameObject hinge = Obj("hinge", c, new Vector3(0, 0.2f, -0.4f));
			GameObject top = Obj("top", hinge.transform, new Vector3(0, 0, 0.4f));
			Add<MeshFilter>(top);
			Add<MeshRenderer>(top);
			chestWeapon[] shown = weapons.Select((w, i) =>
			{
				GameObject model = Obj(w.name + "Model", c, new Vector3(0, -0.2f, 0));
				Add<MeshRenderer>(model);
				model.SetActive(false);
				string unlock = i == 11 ? "grillOnly" : w.name == "Bow" || w.name == "Crossbow" ? "archer1" : w.name == "Torch" ? "vision1" : "";
				return new chestWeapon { playerPref = unlock, @object = model };
			}).ToArray();
			GameObject book = Obj("questBook", c, new Vector3(0, -0.2f, 0));
			Transform left = Obj("leftHinge", book.transform).transform, right = Obj("rightHinge", book.transform).transform;
			Add<questBook>(book, b => { b.leftHinge = left; b.rightHinge = right; });
			book.SetActive(false);
			chestModels Model(string name) => new chestModels
			{
				chestBottomModel = new Mesh { name = name + "Bottom" }, chestTopModel = new Mesh { name = name + "Top" },
				chestBottomMaterial = Material(name + "Bottom"), chestTopMaterial = Material(name + "Top")
			};
			return Add<chestManager>(chest, m =>
			{
				m.rewards = lootRewards; m.weapons = shown; m.questBook = book; m.types = new[] { Model("chest"), Model("goldChest") };
				m.bottom = bottom; m.top = top; m.chestHinge = hinge.transform; m.openSound = Clip("chestOpen"); m.rewardSound = Clip("chestReward");
				m.bunny = lootBunny; m.bunnyParticle = lootParticle;
				init?.Invoke(m);
			});
		}

		/// <summary>A jail door on a Door-tagged object with its collider: the bars swing on a child hinge.</summary>
		static void JailDoor(GameObject door)
		{
			SoundEffects(door);
			GameObject bars = Obj("doorHinge", door.transform);
			Add<MeshRenderer>(bars);
			Add<jailDoor>(door, d => { d.doorHinge = bars; d.openSound = Clip("doorOpen"); d.lockedSound = Clip("doorLocked"); });
		}

		/// <summary>A walking creature (enemyBehaviour): a prefab when <paramref name="parent"/> is null, else placed in it.</summary>
		static GameObject Creature(string name, string tag, Transform parent, Vector3 at, Action<enemyBehaviour> init)
		{
			GameObject m = Obj(name, parent, at);
			if (parent == null) Prefab(m);
			m.tag = tag;
			Box(m, new Vector3(0.6f, 2.4f, 0.6f), true);
			Add<Rigidbody>(m, r => { r.isKinematic = true; r.useGravity = false; });
			SoundEffects(m);
			GameObject model = Obj(name + "Model", m.transform);
			MeshRenderer look = Add<MeshRenderer>(model);
			GameObject icon = Obj("mapIcon", m.transform, new Vector3(0, -2, 0));
			Add<MeshRenderer>(icon);
			icon.SetActive(false);
			Add<enemyBehaviour>(m, e =>
			{
				e.modelHinge = model; e.models = new Renderer[] { look }; e.mapIcon = icon; e.deathParticle = lootParticle; e.frozenParticle = lootParticle;
				e.deathSound = Clip(name + "Death", 0.5f); e.frozenSound = Clip("frozen"); e.enemyHit = Material("hit"); e.frozenMaterial = Material("frozen");
				init(e);
			});
			return m;
		}
	}
}
