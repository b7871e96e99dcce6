// The fight side of a level: the player's weapons (weaponsManager.weapons) with their projectiles, the revive panel and
// the cracked-screen overlay; monsters, enemy shots, trap enemies, the cells' pit traps and breakable walls; the coin,
// key and heart pickups (Pickup, also used by the loot builder for chest rewards).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>A coin, key or heart prefab: itemPickup{type "coin" | "key" | "health"}, a solid BoxCollider (chests ignore it
		/// against themselves), a trigger sphere that the player walks into, and a Rigidbody with gravity that the spawners push.
		/// The sphere reaches across the 2-unit hall, since the player only walks down its middle. On the Ignore Raycast layer,
		/// so it never blocks a tap or a walking ray.</summary>
		internal static GameObject Pickup(string type)
		{
			GameObject item = Prefab(Obj(type == "health" ? "heart" : type));
			item.layer = 2;
			Add<MeshRenderer>(item, r => r.sharedMaterial = Material(item.name));
			Box(item, new Vector3(0.2f, 0.2f, 0.2f));
			Add<SphereCollider>(item, c => { c.radius = 0.75f; c.isTrigger = true; });
			Add<Rigidbody>(item);
			Add<itemPickup>(item, p => p.type = type);
			return item;
		}

		/// <summary>A short-lived effect prefab (particles that remove themselves).</summary>
		static GameObject Effect(string name, float life = 1f)
		{
			GameObject fx = Prefab(Obj(name));
			Add<ParticleSystem>(fx);
			Add<objectLife>(fx, o => o.life = life);
			return fx;
		}

		static Rigidbody Body(GameObject go, bool kinematic, bool gravity) =>
			Add<Rigidbody>(go, r => { r.isKinematic = kinematic; r.useGravity = gravity; });

		/// <summary>A flying shot of the player: projectile on a trigger box, moved by its Rigidbody.</summary>
		static GameObject Shot(string name, Vector3 size, bool gravity, System.Action<projectile> init)
		{
			GameObject shot = Prefab(Obj(name));
			Add<MeshRenderer>(shot, r => r.sharedMaterial = Material(name));
			Box(shot, size, true);
			Body(shot, false, gravity);
			Add<projectile>(shot, init);
			return shot;
		}

		/// <summary>A bomb prefab: the fuse runs from its Start, the trigger sphere widens to the blast radius; the small solid box
		/// lets it land and stop at walls.</summary>
		static GameObject BombPrefab(string name, float fuse, bool gravity, GameObject blast)
		{
			GameObject b = Prefab(Obj(name));
			Add<MeshRenderer>(b, r => r.sharedMaterial = Material(name));
			Add<SphereCollider>(b, c => { c.radius = 0.25f; c.isTrigger = true; });
			if (gravity) Box(b, new Vector3(0.2f, 0.2f, 0.2f));
			Body(b, !gravity, gravity);
			Add<bomb>(b, m => { m.fuseTime = fuse; m.particle = blast; });
			return b;
		}

		static partial void AddFightPlayer(PlayerRig rig, List<weapon> weapons)
		{
			Transform holder = rig.WeaponsHolder.transform;
			Transform shotAt = Obj("projectilePosition", rig.Player.transform, new Vector3(0, -0.2f, 0.6f)).transform;

			// Melee weapons: a trigger cube ahead of the player (a cube, since meleeManager sets a fixed world rotation when idle), on
			// only while a swing lasts; its own kinematic body lets it meet walls. 0.8 wide like the hammer's, so it reaches a
			// cracked wall met in any direction; like the hammer, out of the player's rays.
			weapon Melee(string name, int damage, string prefs)
			{
				GameObject w = Obj(name, holder, new Vector3(0, 0, 0.5f));
				w.layer = 2;
				Add<MeshRenderer>(w, r => r.sharedMaterial = Material(name));
				Add<Animator>(w);
				Box(w, new Vector3(0.8f, 0.8f, 0.8f), true).enabled = false;
				Body(w, true, false);
				Add<meleeManager>(w, m => { m.id = name; m.damage = damage; m.animationName = "attack"; if (name == "Mace") m.quantityObj = rig.Player; });
				return Weapon(name, w, prefs, w2 => { w2.animation = true; w2.quantityOnHit = name == "Mace"; });
			}
			weapon Weapon(string name, GameObject w, string prefs, System.Action<weapon> init = null)
			{
				w.SetActive(false);
				weapon wp = new weapon { name = name, @object = w, sound = Clip(name), playerPrefs = prefs, quantityPref1 = "", quantityPref2 = "", quantityPref3 = "" };
				init?.Invoke(wp);
				return wp;
			}
			weapon Ranged(string name, GameObject shot, float velocity, string prefs, bool bowObject)
			{
				GameObject w = Obj(name, holder, new Vector3(0, 0, 0.3f));
				Add<MeshRenderer>(w, r => r.sharedMaterial = Material(name));
				if (bowObject)
				{
					GameObject arrow = Obj("arrow", w.transform);
					Add<MeshRenderer>(arrow);
					Add<bow>(w, b => b.arrow = arrow);
				}
				return Weapon(name, w, prefs, wp => { wp.projectile = shot; wp.projectilePosition = shotAt; wp.velocity = velocity; });
			}

			GameObject popup = Ui("xpPopup", null);
			Add<Text>(popup, t => t.fontSize = 60);
			Add<uiXpPopup>(popup);
			Prefab(popup);
			GameObject impact = Effect("impactParticle");
			GameObject blast = Effect("explosion");
			GameObject boltBlast = BombPrefab("boltExplosion", 0, false, blast);
			// Arrows are long: stuck in a wall, their doubled box reaches back to the player stopped in the middle of the cell.
			GameObject arrowShot = Shot("arrow", new Vector3(0.1f, 0.1f, 0.8f), false, p => { p.bow = true; p.impactParticle = impact; p.xpPopup = popup; });
			GameObject bolt = Shot("bolt", new Vector3(0.1f, 0.1f, 0.8f), false, p => { p.crossbow = true; p.canExplode = true; p.explodeObj = boltBlast; p.impactParticle = impact; p.xpPopup = popup; });
			GameObject iceBolt = Shot("iceBolt", new Vector3(0.3f, 0.3f, 0.3f), false, p => { p.freezes = true; p.destroyOnHit = true; p.impactParticle = impact; });
			GameObject firePatch = Prefab(Obj("firePatch"));
			Box(firePatch, new Vector3(0.8f, 0.4f, 0.8f), true);
			Body(firePatch, true, false);
			Add<fireHit>(firePatch);
			Add<objectLife>(firePatch, o => o.life = 3);
			GameObject fireball = Shot("fireball", new Vector3(0.3f, 0.3f, 0.3f), true, p => { p.fire = true; p.impactParticle = firePatch; });

			GameObject hammer = Obj("Hammer", holder, new Vector3(0, 0, 0.5f));
			hammer.layer = 2;
			Box(hammer, new Vector3(0.8f, 0.8f, 0.8f), true).enabled = false;
			Body(hammer, true, false);
			AudioSource hammerSound = SoundEffects(hammer, a => a.clip = Clip("hammerTime"));
			GameObject hammerModel = Obj("hammerModel", hammer.transform);
			Add<MeshRenderer>(hammerModel, r => r.sharedMaterial = Material("Hammer"));
			Add<hammerFlash>(hammerModel);
			Transform sparks = Obj("particlePos", hammer.transform, new Vector3(0, 0, 0.3f)).transform;
			Add<hammerAnimator>(hammer, h => { h.hammerSound = hammerSound; h.hammerBreak = Effect("hammerBreak"); h.particlePos = sparks; });

			GameObject torchObj = Obj("Torch", holder, new Vector3(0.2f, 0, 0.3f));
			Add<MeshRenderer>(torchObj);
			Add<torch>(torchObj, t => { t.lght = rig.Lights; t.cam = rig.Camera.GetComponent<Camera>(); });

			// Order shared with uiManager.weaponIcons and the chests' weapon lists: 0 the tutorial chest's weapon, 2 the hammer,
			// 11 the grill's fish.
			weapons.Add(Melee("Dagger", 1, "daggerQuantity"));
			weapons.Add(Melee("Shortsword", 1, "shortswordQuantity"));
			weapons.Add(Weapon("Hammer", hammer, ""));
			weapons.Add(Melee("Longsword", 2, "longswordQuantity"));
			weapons.Add(Melee("Mace", 2, "maceQuantity"));
			weapons.Add(Ranged("Bow", arrowShot, 500, "arrowQuantity", true));
			weapons.Add(Ranged("Crossbow", bolt, 500, "crossbowQuantity", true));
			weapons.Add(Ranged("Bomb", BombPrefab("bomb", 4, true, blast), 150, "bombQuantity", false));
			weapons.Add(Weapon("Torch", torchObj, "torchQuantity"));
			weapons.Add(Ranged("Ice Wand", iceBolt, 400, "iceQuantity", false));
			weapons.Add(Ranged("Fire Wand", fireball, 400, "fireQuantity", false));
			weapons.Add(Melee("Fish", 1, "fishQuantity"));

			// The ice shot's overlay: each tap while frozen shows the next crack.
			GameObject crack = rig.Controls.crackSprite;
			Add<SpriteRenderer>(crack);
			Add<crackedScreen>(crack, c => c.cracks = new[] { Sprite("crack1"), Sprite("crack2"), Sprite("crack3"), Sprite("crack4"), Sprite("crack5") });

			// Revive panel: buy with coins, watch an ad, or give up (the buttons call buyRevive, watchAdForRevive, cancelRevive).
			GameObject revive = Ui("reviveManager", rig.Canvas);
			GameObject panel = Ui("revivePanel", revive.transform);
			Transform p = panel.transform;
			Picture("reviveFade", p).color = new Color(0, 0, 0, 0.75f);
			Text title = Label("reviveTitle", p, "Try again?", 0, 400), price = Label("priceText", p, "", -250, -100), adText = Label("adText", p, "Revive!", 250, -100);
			Image coinIcon = Picture("coinIcon", p, -320, -100), buyIcon = Picture("buyIcon", p, -250, 0), adIcon = Picture("adIcon", p, 250, 0);
			Picture("cancelButton", p, 0, -400).sprite = Sprite("cancelIcon");
			Add<reviveManager>(revive, r =>
			{
				r.title = title; r.priceText = price; r.adText = adText; r.coinIcon = coinIcon; r.buyIcon = buyIcon; r.adIcon = adIcon;
				r.adTextRect = Rect(adText.gameObject); r.adIconRect = Rect(adIcon.gameObject);
				r.heartIcon = Sprite("heartIcon"); r.cancelIcon = Sprite("cancelIcon"); r.revivePanel = panel;
			});
			Add<TVOSRevive>(Ui("TVOSSelector", p), t => { t.reviveManager = revive; t.beepSound = Clip("beep"); });
		}

		static partial void AddFightPrefabs(MazeParts parts, mazeManager maze, PlayerRig rig)
		{
			parts.Coin = Pickup("coin");
			GameObject heart = Pickup("health");
			GameObject smoke = Effect("deathParticle"), ice = Effect("frozenParticle"), flames = Effect("fireParticle", 5);
			Material hit = Material("enemyHit"), frozen = Material("frozen");

			GameObject EnemyShot(string name, bool freeze)
			{
				GameObject shot = Prefab(Obj(name));
				shot.tag = "EnemyProjectile";
				Add<MeshRenderer>(shot, r => r.sharedMaterial = Material(name));
				Add<SphereCollider>(shot, c => { c.radius = 0.2f; c.isTrigger = true; });
				Body(shot, false, false);
				Add<enemyProjectile>(shot, e => { e.particle = Effect(name + "Burst"); e.freezePlayer = freeze; });
				return shot;
			}
			// A monster: tag Enemy on a trigger box from the floor up, a kinematic body, its model under a hinge, a radar icon.
			GameObject Monster(string name, int health, float bounce, GameObject shot)
			{
				GameObject m = Prefab(Obj(name));
				m.tag = "Enemy";
				Box(m, new Vector3(0.6f, 2.4f, 0.6f), true);
				Body(m, true, false);
				SoundEffects(m);
				GameObject hinge = Obj("modelHinge", m.transform);
				Renderer body = Add<MeshRenderer>(Obj("model", hinge.transform, new Vector3(0, -0.5f, 0)), r => r.sharedMaterial = Material(name));
				GameObject icon = Obj("mapIcon", m.transform, new Vector3(0, -2, 0));
				Add<MeshRenderer>(icon);
				icon.SetActive(false);
				Add<enemyBehaviour>(m, e =>
				{
					e.health = health; e.speed = 3; e.bounceHeight = bounce; e.moveDelay = 0.2f; e.turnDelay = 0.2f;
					e.modelHinge = hinge; e.models = new[] { body }; e.enemyHit = hit; e.frozenMaterial = frozen; e.mapIcon = icon;
					e.deathParticle = smoke; e.frozenParticle = ice; e.fireParticle = flames; e.coinDrop = parts.Coin; e.heartDrop = heart;
					e.deathSound = Clip(name + "Death", 0.5f); e.frozenSound = Clip("shatter"); e.burnSound = Clip("burn"); e.seePlayerSound = Clip(name + "Sees");
					e.projectile = shot; e.projSpeed = 200;
				});
				return m;
			}
			parts.Enemies.Add(Monster("skeleton", 2, 0, null));
			parts.Enemies.Add(Monster("slime", 1, 2, null));
			parts.Enemies2.Add(Monster("archer", 2, 0, EnemyShot("enemyShot", false)));
			parts.Enemies3.Add(Monster("iceMage", 3, 0, EnemyShot("iceShot", true)));

			// Trap enemies stand in hall cells; a Trap-tagged trigger at walking height keeps monsters from walking into them.
			GameObject TrapRoot(string name)
			{
				GameObject t = Prefab(Obj(name));
				t.tag = "Trap";
				Box(t, new Vector3(0.6f, 0.6f, 0.6f), true);
				return t;
			}
			GameObject saw = TrapRoot("saw");
			GameObject blade = Obj("blade", saw.transform, new Vector3(0, -0.7f, 0));
			Add<MeshRenderer>(blade, r => r.sharedMaterial = Material("saw"));
			Box(blade, new Vector3(0.1f, 0.8f, 0.8f), true);
			Add<sawSpinner>(blade, s => s.speed = 180);
			Add<trapManager>(blade);
			parts.TrapEnemies.Add(saw);

			// The plate lies on the floor with its local Z up; the spikes rise along it from startPos to endPos.
			GameObject spikeTrap = TrapRoot("spikeTrap");
			GameObject plate = Obj("plate", spikeTrap.transform, new Vector3(0, -1, 0));
			plate.transform.localEulerAngles = new Vector3(-90, 0, 0);
			Box(plate, new Vector3(1.6f, 1.6f, 0.1f), true);
			SoundEffects(plate);
			GameObject spikes = Obj("spikes", plate.transform, new Vector3(0, 0, -0.5f));
			Add<MeshRenderer>(spikes, r => r.sharedMaterial = Material("spikes"));
			Collider spikesCollider = Box(spikes, new Vector3(1.6f, 1.6f, 0.6f), true);
			Add<spikeHit>(spikes, s => s.alwaysCollide = true);
			Add<pressurePlate>(plate, pp => { pp.spikes = spikes.transform; pp.spikesCollider = spikesCollider; pp.startPos = -0.5f; pp.endPos = 0; pp.spikeSound = Clip("spikes"); pp.plateSound = Clip("plate"); });
			parts.TrapEnemies.Add(spikeTrap);

			maze.trapRange = new spawnFrequency { startLevel = 3, min = 1, max = 8 };
			maze.enemyTrapRange = new spawnFrequency { startLevel = 5, min = 1, max = 6 };
		}

		static partial void FillCellFight(GameObject cell, cellManager cells, MazeParts parts)
		{
			// The pit under a hidden floor (setTrap): hurts a player who walks over it instead of jumping.
			GameObject trap = Obj("trap", cell.transform, new Vector3(0, 0.05f, 0));
			trap.tag = "Trap";
			Box(trap, new Vector3(1.2f, 0.3f, 1.2f), true);
			Add<MeshRenderer>(trap, r => r.sharedMaterial = Material("pit"));
			Add<trapManager>(trap);
			trap.SetActive(false);
			cells.trap = trap;
			// Cracked walls before dead ends: solid like any wall (a tap attacks them), broken by the mace, a bomb or the hammer.
			foreach (GameObject wall in cells.brokenWalls)
			{
				wall.tag = "Terrain";
				Add<breakableWall>(wall);
			}
		}
	}
}
