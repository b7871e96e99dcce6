// The "tutorial" scene (J29): a hand-laid maze under "mazeManager" (tutorial cells, no generation), the tutorialManager
// with its prompts, the tutorialTriggers along the way, the crystal, the tutorial chest and the hammer chest, an enemy,
// a trap and the exit cell, and the player rig (weapons in tutorial mode).
// The way (cells 2 units apart at y -1; the player starts at (0,0,0) facing +Z and stops in front of each wall):
//   north to the corner x0z4 ("left"), west to the junction x-4z4 ("right"), north to the crystal at x-4z8 ("tapCrystal",
//   then "map" and "down"), back south past x-4z4 and the junction x-4z0 ("chest") to the chest at x-4z-2 ("grabWeapon",
//   "back"), north again and left at x-4z0, west past the enemy ("enemy") and the trap ("trap") to the junction x-14z0
//   ("lastChest"), north to the hammer chest at x-14z2, then south to the exit at x-14z-4 ("exit").
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildTutorial()
		{
			PlayerRig rig = BuildPlayer(Vector3.zero, true, true);
			rig.Controls.canStart = rig.DpadControls.canStart = true;
			GameObject mazeObj = Obj("mazeManager");
			Add<mazeManager>(mazeObj, m => m.tutorial = true);

			// Cells with their open sides (N +Z, S -Z, E +X, W -X).
			var cells = new Dictionary<string, GameObject>();
			foreach (var (x, z, open) in new[] { (0, 0, "N"), (0, 2, "NS"), (0, 4, "SW"), (-2, 4, "EW"), (-4, 4, "ENS"), (-4, 6, "NS"), (-4, 8, "S"),
				(-4, 2, "NS"), (-4, 0, "NSW"), (-4, -2, "N"), (-6, 0, "EW"), (-8, 0, "EW"), (-10, 0, "EW"), (-12, 0, "EW"), (-14, 0, "ENS"), (-14, 2, "S"), (-14, -2, "NS"), (-14, -4, "N") })
				cells["x" + x + "z" + z] = TutorialCell(mazeObj.transform, x, z, open, z == -4);

			// The exit three levels below its cell, as exitManager.unlockMap expects.
			GameObject stairs = Obj("stairs", Obj("exit", cells["x-14z-4"].transform).transform);
			GameObject exit = Obj("exitManager", stairs.transform, new Vector3(0, 1, 0));
			exit.tag = "Event";
			Box(exit, new Vector3(0.8f, 2.4f, 0.8f));
			Add<exitManager>(exit);

			GameObject crystal = Obj("crystal", cells["x-4z8"].transform, new Vector3(0, 1, 0));
			crystal.tag = "Event";
			Add<SphereCollider>(crystal, c => { c.radius = 0.35f; c.enabled = false; });
			SoundEffects(crystal);
			GameObject crystalModel = Obj("crystalModel", crystal.transform);
			Add<MeshRenderer>(crystalModel);
			GameObject sparkle = Prefab(Obj("crystalParticle"));
			Add<ParticleSystem>(sparkle);
			Add<crystalPickup>(crystal, c => { c.crystalModel = crystalModel; c.cell = cells["x-4z8"]; c.particle = sparkle; c.crystalSound = Clip("crystal"); });

			// The tutorial chest gives 30 coins and weapon 0, the hammer chest only the Hammer (weapon 2).
			GameObject[] rewards = { Pickup("coin"), Pickup("key"), Pickup("health") };
			foreach (var (cell, hammer) in new[] { ("x-4z-2", false), ("x-14z2", true) })
			{
				GameObject chest = Obj("chest", cells[cell].transform, new Vector3(0, 1, 0));
				chest.tag = "Event";
				Box(chest, new Vector3(0.8f, 0.8f, 0.8f)).enabled = false;
				SoundEffects(chest);
				FillChest(chest, rig.Weapons.weapons, c => { c.tutorial = !hammer; c.tutorialHammer = hammer; c.rewards = rewards; c.bunny = c.bunnyParticle = null; });
			}

			// The enemy waits (tutorial) until its trigger sends startControl; it is not under mazeManager, whose children
			// get startControl when the player starts.
			GameObject enemy = WalkingEnemy("skeleton", null, new Vector3(-8, 0, 0), e => e.tutorial = true);
			GameObject trap = Obj("trap", cells["x-12z0"].transform, new Vector3(0, 0.05f, 0));
			trap.tag = "Trap";
			Box(trap, new Vector3(1.2f, 0.3f, 1.2f), true);
			Add<MeshRenderer>(trap);
			Add<trapManager>(trap, t => t.tutorial = true);

			// Floor arrows at the three junctions, in the pairs the steps swap (1/4, 2/3, 5/6); the second of each shows first.
			GameObject[] arrows = new GameObject[6];
			foreach (var (i, x, z, yaw) in new[] { (0, -4, 4, 180), (3, -4, 4, 0), (1, -4, 0, 270), (2, -4, 0, 180), (4, -14, 0, 180), (5, -14, 0, 0) })
			{
				arrows[i] = Obj("direction" + (i + 1), null, new Vector3(x, -0.9f, z));
				arrows[i].transform.eulerAngles = new Vector3(0, yaw, 0);
				Add<MeshRenderer>(arrows[i]);
				arrows[i].SetActive(i == 2 || i == 3 || i == 5);
			}

			// Prompts: a text and images that slide and fade towards their end (uiMoveFade), all on.
			Transform canvas = rig.Canvas;
			Text text = Label("tutorialText", canvas, "", 0, 450);
			GameObject Prompt(string name, float x, float y, Vector2 end, float scale) =>
				Add<uiMoveFade>(Picture(name, canvas, x, y).gameObject, f => { f.endPos = end; f.endScale = scale; }).gameObject;
			GameObject tap = Prompt("tap", 0, -300, new Vector2(0, -300), 1.5f);
			GameObject left = Prompt("leftArrow", 0, -300, new Vector2(-250, -300), 1), right = Prompt("rightArrow", 0, -300, new Vector2(250, -300), 1);
			GameObject down = Prompt("downArrow", 0, -200, new Vector2(0, -450), 1), up = Prompt("upArrow", 0, -450, new Vector2(0, -200), 1);
			GameObject map = Prompt("mapArrow", 250, 550, new Vector2(350, 650), 1);

			GameObject managerObj = Obj("tutorialManager");
			GameObject back = TutorialTrigger("back", managerObj, new Vector3(-4, 0, -1), new Vector3(1.8f, 2.4f, 1.2f), true, true);
			back.SetActive(false);
			Add<tutorialManager>(managerObj, m =>
			{
				m.leftArrow = left; m.rightArrow = right; m.downArrow = down; m.upArrow = up; m.mapArrow = map; m.tap = tap; m.txt = text;
				m.direction1 = arrows[0]; m.direction2 = arrows[1]; m.direction3 = arrows[2]; m.direction4 = arrows[3]; m.direction5 = arrows[4]; m.direction6 = arrows[5];
				m.backTrigger = back;
			});
			Vector3 cellSize = new Vector3(1.2f, 2.4f, 1.2f);
			TutorialTrigger("left", managerObj, new Vector3(0, 0, 4), cellSize, true, true);
			TutorialTrigger("right", managerObj, new Vector3(-4, 0, 4), cellSize, true, true);
			TutorialTrigger("tapCrystal", managerObj, new Vector3(-4, 0, 6), cellSize, true, false);
			TutorialTrigger("chest", managerObj, new Vector3(-4, 0, 0), cellSize, true, false);
			TutorialTrigger("enemy", managerObj, new Vector3(-6, 0, 0), cellSize, true, false, t => { t.secondaryObj = enemy; t.secondaryMessage = "startControl"; });
			TutorialTrigger("trap", managerObj, new Vector3(-10, 0, 0), cellSize, true, true, t => t.dpadAffected = true);
			TutorialTrigger("lastChest", managerObj, new Vector3(-14, 0, 0), cellSize, true, false);
			TutorialTrigger("exit", managerObj, new Vector3(-14, 0, -2), cellSize, true, false);
		}

		/// <summary>A trigger volume (on the Ignore Raycast layer, so the walking rays pass it) that sends its step.</summary>
		static GameObject TutorialTrigger(string type, GameObject manager, Vector3 at, Vector3 size, bool starts, bool ends, Action<tutorialTrigger> init = null)
		{
			GameObject t = Obj("trigger_" + type, null, at);
			t.layer = 2;
			Box(t, size, true);
			Add<tutorialTrigger>(t, g => { g.triggerType = type; g.manager = manager; g.starts = starts; g.ends = ends; init?.Invoke(g); });
			return t;
		}

		/// <summary>A hand-placed tutorial cell: floor (tag Ground), a wall and its collider (tag Terrain) on each closed side;
		/// the open sides have no collider, which is how cellManager.activateMap draws the tutorial's map pieces.</summary>
		static GameObject TutorialCell(Transform maze, int x, int z, string open, bool exit)
		{
			GameObject cell = Obj("x" + x + "z" + z, maze, new Vector3(x, -1, z));
			Transform t = cell.transform;
			GameObject floor = Obj("floor", t, new Vector3(0, -0.1f, 0));
			floor.tag = "Ground";
			Box(floor, new Vector3(2, 0.1f, 2));
			Add<MeshRenderer>(floor, r => r.sharedMaterial = Material("dungeonCellFloor"));
			// Sides in cellManager order: left (-X, W), right (+X, E), up (+Z, N), down (-Z, S).
			Vector3[] sidePos = { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 1, -1) };
			string sides = "WENS";
			Collider[] colliders = new Collider[4];
			GameObject[][] walls = new GameObject[4][];
			GameObject[] mapWalls = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				walls[i] = new GameObject[0];
				if (!open.Contains(sides[i]))
				{
					GameObject side = Obj(sides[i] + "Wall", t, sidePos[i]);
					side.tag = "Terrain";
					colliders[i] = Box(side, i < 2 ? new Vector3(0.1f, 2.4f, 2.1f) : new Vector3(2.1f, 2.4f, 0.1f));
					Add<MeshRenderer>(side, r => r.sharedMaterial = Material("dungeonCellWall"));
					walls[i] = new[] { side };
				}
				Vector3 m = sidePos[i] * 0.5f;
				mapWalls[i] = MapPiece("mapWall" + i, t, new Vector3(m.x, -2, m.z), null);
			}
			GameObject mapSquare = MapPiece("mapCrystal", t, new Vector3(0, -2, 0), Material("mapSquare"));
			Add<cellManager>(cell, c =>
			{
				c.leftWalls = walls[0]; c.rightWalls = walls[1]; c.upWalls = walls[2]; c.downWalls = walls[3];
				c.leftCollider = colliders[0]; c.rightCollider = colliders[1]; c.upCollider = colliders[2]; c.downCollider = colliders[3];
				c.floor = floor; c.mapWalls = mapWalls; c.mapCrystal = mapSquare; c.tutorial = true; c.tutorialExit = exit;
			});
			return cell;
		}
	}
}
