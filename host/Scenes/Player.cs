// The player rig and its HUD, shared by the "game", "boss" and "tutorial" builders: "Player" (controls, d-pad
// controls, weapons, camera, light, radar), "Canvas" (faders, "uiManager", d-pad, pause texts), "pauseManager",
// "dpadManager", "mapCamera" and the directional light.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>What BuildPlayer made, for the scene builders and their hooks.</summary>
		public sealed class PlayerRig
		{
			/// <summary>
			/// Filled in by BuildPlayer in build order. AddFightPlayer reads Player, WeaponsHolder,
			/// Lights, Camera, Canvas and Controls, and all of these are set before that hook is
			/// called at the end. Weapons.weapons is only filled after the hook returns.
			/// </summary>
			public GameObject Player, Camera, WeaponsHolder, Light, Radar, MapIcon, MapCamera, DpadUi, PauseManager, DpadManager;
			public Transform Canvas;
			public playerControls Controls;
			public dpadControls DpadControls;
			public weaponsManager Weapons;
			public lightManager Lights;
			public uiManager Ui;
			public faderManager Fader, BloodFader;
			/// <summary>
			/// Copied from the BuildPlayer arguments. AutoFadeIn decides whether both faders fade
			/// in by themselves.
			/// </summary>
			public bool AutoFadeIn, Tutorial;
		}

		/// <summary>Fight side of the rig: the weaponsManager's weapons in its order (weapons[2] is the Hammer; each object an
		/// inactive child of rig.WeaponsHolder; placeholders are used when none are added), revive menu and the like.</summary>
		static partial void AddFightPlayer(PlayerRig rig, List<weapon> weapons);
		/// <summary>Loot side of the rig: HUD under rig.Canvas (quest UI, survival banner, popups...).</summary>
		static partial void AddLootPlayer(PlayerRig rig);

		/// <summary>
		/// Its length sets the size of lightManager.biomeColors: ten entries, where entry i gets
		/// name i and keeps the default values for everything else.
		/// </summary>
		public static readonly string[] BiomeNames = { "Dungeon", "Cellar", "Hedge Maze", "Temple", "Catacombs", "Caves", "Ruins", "Tundra", "Jungle", "Corridor Z" };

		/// <summary>The player at <paramref name="at"/> facing +Z, its HUD and pause menu. The faders fade in by themselves when
		/// <paramref name="autoFadeIn"/> (boss, tutorial); in "game" mazeManager sends doFadeIn.</summary>
		public static PlayerRig BuildPlayer(Vector3 at, bool autoFadeIn, bool tutorial = false)
		{
			// Created first, because the component initialisers below capture rig and fill its
			// fields as they go.
			PlayerRig rig = new PlayerRig { AutoFadeIn = autoFadeIn, Tutorial = tutorial };
			// Sits 10 units up and is tilted 50 degrees down with a -30 degree yaw. lightManager
			// receives this Light as dirLight.
			GameObject sun = Obj("Directional Light", null, new Vector3(0, 10, 0));
			sun.transform.eulerAngles = new Vector3(50, -30, 0);
			Light dirLight = Add<Light>(sun, l => l.type = LightType.Directional);

			// An orthographic camera pointing straight down (90 degree pitch) from 30 units up,
			// centred over x = z = 14.
			rig.MapCamera = Obj("mapCamera", null, new Vector3(14, 30, 14));
			rig.MapCamera.transform.eulerAngles = new Vector3(90, 0, 0);
			Add<Camera>(rig.MapCamera, c => c.orthographic = true);
			Add<mapManager>(rig.MapCamera);

			// Player: a thin tall box (under the cell probes' half-width 0.25, reaching below the enemies' rays at y -1).
			GameObject player = rig.Player = Obj("Player", null, at);
			player.tag = "Player";
			AudioSource sound = SoundEffects(player);
			Box(player, new Vector3(0.3f, 2.4f, 0.3f));
			// Kinematic with no gravity, so physics never moves the player. The body still lets
			// its box take part in trigger contacts.
			Add<Rigidbody>(player, r => { r.isKinematic = true; r.useGravity = false; });
			Transform p = player.transform;
			rig.Camera = Obj("Main Camera", p);
			rig.Camera.tag = "MainCamera";
			// Nothing beyond 6 units is drawn, which is the same distance as the player light's
			// range set below.
			Camera cam = Add<Camera>(rig.Camera, c => c.farClipPlane = 6);
			Add<AudioListener>(rig.Camera);
			Add<cameraManager>(rig.Camera);
			// One unit ahead of the player. Both control schemes receive this same object as
			// cornerCheck.
			GameObject corner = Obj("cornerCheck", p, new Vector3(0, 0, 1));
			Add<cornerCheck>(corner);
			// AddFightPlayer parents every weapon object under this holder. followCam ties the
			// holder to the camera.
			rig.WeaponsHolder = Obj("weapons", p, new Vector3(0, -0.2f, 0.3f));
			Add<followCam>(rig.WeaponsHolder, f => f.cam = rig.Camera);
			rig.Light = Obj("light", p, new Vector3(0, 0.3f, 0));
			Add<Light>(rig.Light, l => l.range = 6);
			// Added to the same object as the point light it drives.
			rig.Lights = Add<lightManager>(rig.Light, l =>
			{
				l.biomeColors = new biomeColor[BiomeNames.Length];
				for (int i = 0; i < BiomeNames.Length; i++) l.biomeColors[i] = new biomeColor { name = BiomeNames[i] };
				l.hammerColors = new[] { Color.red, Color.yellow, Color.green, new Color(0, 1, 1), Color.blue, Color.magenta };
				l.dirLight = dirLight; l.cam = cam;
			});
			// Layer 2 is Ignore Raycast, so the trigger sphere (default radius) never blocks rays.
			rig.Radar = Obj("radar", p);
			rig.Radar.layer = 2;
			Add<SphereCollider>(rig.Radar, c => c.isTrigger = true);
			Add<radar>(rig.Radar);
			// Two units below the player, the same offset used for enemy map icons. It starts
			// inactive and is passed to both control schemes.
			rig.MapIcon = Obj("mapIcon", p, new Vector3(0, -2, 0));
			Add<MeshRenderer>(rig.MapIcon);
			rig.MapIcon.SetActive(false);

			// The weapons array stays empty until the fight hook has run; it is assigned near the
			// end of this method.
			rig.Weapons = Add<weaponsManager>(player, m => { m.equipSound = Clip("equip"); m.tutorial = tutorial; });

			// Canvas: faders, HUD, d-pad, pause texts, freeze overlay.
			Transform canvas = rig.Canvas = Canvas();
			GameObject hud = Ui("uiManager", canvas);
			Transform h = hud.transform;
			// Positions are canvas units from the centre. Bouncing adds uiBounce to the icon and
			// returns it.
			Image weaponIcon = Bouncing(Picture("weaponIcon", h, -400, -800));
			Text weaponQuantity = Label("weaponQuantity", h, "", -300, -800);
			Image coinIcon = Bouncing(Picture("coinIcon", h, -450, 880));
			Text coinQuantity = Label("coinQuantity", h, "0", -380, 880);
			Image keyIcon = Bouncing(Picture("keyIcon", h, -450, 800));
			Text keyQuantity = Label("keyQuantity", h, "0", -380, 800);
			Text xpQuantity = Label("xpQuantity", h, "0", 400, 880);
			Text levelUI = Label("levelUI", h, "", 0, 500);
			Text crystalText = Label("crystalText", h, "", 0, 400);
			crystalText.enabled = false;
			// Five heart slots spaced 80 units apart: x = -450, -370, -290, -210, -130. Only the
			// first three start enabled.
			Image[] hearts = new Image[5];
			for (int i = 0; i < hearts.Length; i++)
			{
				hearts[i] = Picture("heart" + i, h, -450 + i * 80, 720);
				hearts[i].enabled = i < 3;
			}
			// Two slot frames, at x 300 and 450. Besides the slot data given to uiManager, the
			// frame objects go to pauseManager as weaponSlot1 and weaponSlot2.
			slot[] slots = new slot[2];
			GameObject[] slotObjects = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				Image frame = Picture("slot" + (i + 1), h, 300 + i * 150, -800);
				slotObjects[i] = frame.gameObject;
				slots[i] = new slot { slotRect = Rect(frame.gameObject), slotIcon = Picture("slot" + (i + 1) + "Icon", frame.transform) };
			}
			rig.Ui = Add<uiManager>(hud, u =>
			{
				u.weaponIcon = weaponIcon; u.weaponQuantity = weaponQuantity; u.coinIcon = coinIcon; u.coinQuantity = coinQuantity;
				u.keyIcon = keyIcon; u.keyQuantity = keyQuantity; u.quantityColor = new[] { Color.white, Color.red, Color.yellow, Color.green, new Color(0, 1, 1) };
				u.xpQuantity = xpQuantity; u.levelUI = levelUI; u.hearts = hearts;
				u.fullHeart = Sprite("fullHeart"); u.emptyHeart = Sprite("emptyHeart"); u.weaponSlots = slots; u.crystalText = crystalText;
			});

			// The black fader starts opaque and is the one the exit fades out (exitFader).
			rig.Fader = Fader("fader", canvas, autoFadeIn, f => f.exitFader = true);
			rig.Fader.GetComponent<Image>().color = Color.black;
			rig.BloodFader = Fader("bloodFader", canvas, autoFadeIn, f => f.bloodFader = true);
			// Fully transparent red, so nothing shows until it is faded.
			rig.BloodFader.GetComponent<Image>().color = new Color(1, 0, 0, 0);

			// Both sprites start inactive. AddFightPlayer later takes crackSprite through
			// rig.Controls to add its renderer and crackedScreen, so Controls must already be set
			// when that hook runs.
			GameObject frozenSprite = Picture("frozenSprite", canvas).gameObject;
			frozenSprite.SetActive(false);
			GameObject crackSprite = Picture("crackSprite", canvas).gameObject;
			crackSprite.SetActive(false);
			Text frozenText = Label("frozenText", canvas, "TAP TO BREAK FREE", 0, -300);
			frozenText.enabled = false;

			// Both control schemes carry the same fields; dpadManager keeps one of them.
			rig.Controls = Add<playerControls>(player, c =>
			{
				c.footStep = Clip("footStep", 0.2f); c.weaponsPos = rig.WeaponsHolder; c.playerSound = sound; c.startSound = Clip("start");
				c.hurtSound = Clip("hurt"); c.deathSound = Clip("death"); c.reverseDeathSound = Clip("reverseDeath"); c.exitSound = Clip("exit");
				c.jumpSound = Clip("jump"); c.mapIcon = rig.MapIcon; c.cam = rig.Camera; c.cornerCheck = corner;
				c.frozenSprite = frozenSprite; c.crackSprite = crackSprite; c.frozenText = frozenText; c.freezeTap = Clip("freezeTap"); c.freezeBreak = Clip("freezeBreak");
			});
			// Set up exactly like playerControls but starts disabled, so tap controls are the ones
			// active at first.
			rig.DpadControls = Add<dpadControls>(player, c =>
			{
				c.footStep = Clip("footStep", 0.2f); c.weaponsPos = rig.WeaponsHolder; c.playerSound = sound; c.startSound = Clip("start");
				c.hurtSound = Clip("hurt"); c.deathSound = Clip("death"); c.reverseDeathSound = Clip("reverseDeath"); c.exitSound = Clip("exit");
				c.jumpSound = Clip("jump"); c.mapIcon = rig.MapIcon; c.cam = rig.Camera; c.cornerCheck = corner;
				c.frozenSprite = frozenSprite; c.crackSprite = crackSprite; c.frozenText = frozenText; c.freezeTap = Clip("freezeTap"); c.freezeBreak = Clip("freezeBreak");
				c.enabled = false;
			});

			// The d-pad buttons hold their direction while pressed (Enter/Exit), the down button turns back (pressedDown).
			rig.DpadUi = Ui("dpad", canvas, -300, -600);
			// Four buttons placed 120 units up, left, right and down from the d-pad centre. Each
			// gets exactly one direction flag, chosen by its name, and all of them drive
			// DpadControls.
			foreach (var (name, x, y) in new[] { ("dpadUp", 0, 120), ("dpadLeft", -120, 0), ("dpadRight", 120, 0), ("dpadDown", 0, -120) })
				Add<dpad>(Picture(name, rig.DpadUi.transform, x, y).gameObject, d =>
				{
					d.up = name == "dpadUp"; d.left = name == "dpadLeft"; d.right = name == "dpadRight"; d.down = name == "dpadDown"; d.ctrls = rig.DpadControls;
				});
			// The d-pad starts hidden. dpadManager holds both schemes and this UI so it can switch
			// between them.
			rig.DpadUi.SetActive(false);
			rig.DpadManager = Obj("dpadManager");
			Add<dpadManager>(rig.DpadManager, d => { d.pControls = rig.Controls; d.dControls = rig.DpadControls; d.dpadUI = rig.DpadUi; });

			GameObject pauseMenu = Ui("pauseMenu", canvas);
			Transform pm = pauseMenu.transform;
			Image pauseFade = Picture("pauseFade", pm);
			pauseFade.color = new Color(0, 0, 0, 0.75f);
			Text resume = Label("resumeText", pm, "RESUME", 0, 200), menu = Label("menuText", pm, "MAIN MENU", 0, 0);
			Text removeAds = Label("removeAdsText", pm, "REMOVE ADS", 0, -200), quest = Label("questText", pm, "", 0, 500), level = Label("levelText", pm, "", 0, 600);
			// Every pause-menu graphic starts disabled; of the pause items, only the pause button
			// is visible at first.
			foreach (Graphic g in new Graphic[] { pauseFade, resume, menu, removeAds, quest, level }) g.enabled = false;
			Image pauseButton = Picture("pauseButton", canvas, 450, 880);
			rig.PauseManager = Obj("pauseManager");
			Add<pauseManager>(rig.PauseManager, m =>
			{
				m.pauseFade = pauseFade; m.resumeButton = resume; m.menuButton = menu; m.questUI = quest; m.levelUI = level; m.removeButton = removeAds;
				m.pauseButton = pauseButton; m.pauseIcon = Sprite("pauseIcon"); m.recordIcon = Sprite("recordIcon");
				m.weaponSlot1 = slotObjects[0]; m.weaponSlot2 = slotObjects[1];
			});

			// AddFightPlayer fills this list. If it adds nothing, three inactive placeholders with
			// empty prefs are used instead, which keeps the Hammer at index 2.
			List<weapon> weapons = new List<weapon>();
			AddFightPlayer(rig, weapons);
			if (weapons.Count == 0)
				foreach (string name in new[] { "Dagger", "Shortsword", "Hammer" })
				{
					GameObject w = Obj(name, rig.WeaponsHolder.transform);
					w.SetActive(false);
					weapons.Add(new weapon { name = name, @object = w, sound = Clip(name), playerPrefs = "", quantityPref1 = "", quantityPref2 = "", quantityPref3 = "" });
				}
			// The icon sprites are looked up by weapon name plus "Icon", so weaponIcons stays
			// index-aligned with weapons.
			rig.Weapons.weapons = weapons.ToArray();
			rig.Ui.weaponIcons = weapons.Select(w => Sprite(w.name + "Icon")).ToArray();
			// Runs last; it adds the hidden quest label under the canvas.
			AddLootPlayer(rig);
			return rig;
		}

		/// <summary>
		/// Returns the same image so it can wrap a Picture call inline.
		/// </summary>
		static Image Bouncing(Image image) { Add<uiBounce>(image.gameObject); return image; }
	}
}
