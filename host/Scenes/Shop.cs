// The "shop" scene: shopManager with its item cards and perks, the buy button, the shop keeper, the coin panel, the daily cat, the coin spawner and the fader.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The shop's items in card order: id (the PlayerPrefs key the game reads), name, description, price, required level.
		/// archer1 (Bow) and vision1 (Torch) are the weapon unlocks read through chestManager.weapons[i].playerPref.</summary>
		static readonly (string id, string name, string desc, int price, int level)[] ShopItems =
		{
			("looter1", "Looter I", "Chests give 5 more coins.", 50, 1), ("looter2", "Looter II", "Chests give 10 more coins.", 150, 4), ("looter3", "Looter III", "Chests give 15 more coins.", 400, 8),
			("locksmith1", "Locksmith I", "30% chance of a key in chests.", 75, 2), ("locksmith2", "Locksmith II", "40% chance of a key in chests.", 200, 5), ("locksmith3", "Locksmith III", "50% chance of a key in chests.", 450, 9),
			("healer1", "Healer I", "30% chance of a heart in chests.", 75, 2), ("healer2", "Healer II", "40% chance of a heart in chests.", 200, 5), ("healer3", "Healer III", "50% chance of a heart in chests.", 450, 9),
			("academic1", "Academic I", "Crystals give 5 more xp.", 50, 1), ("academic2", "Academic II", "Crystals give 10 more xp.", 150, 4), ("academic3", "Academic III", "Crystals give 15 more xp.", 400, 8),
			("radar1", "Radar I", "Radar range 8.", 100, 3), ("radar2", "Radar II", "Radar range 12.", 250, 6), ("radar3", "Radar III", "Radar range 16.", 500, 10),
			("endure1", "Endure I", "Start with 4 hearts.", 150, 3), ("endure2", "Endure II", "Start with 5 hearts.", 400, 7),
			("trapper1", "Trapper I", "Dodge traps now and then.", 100, 3), ("trapper2", "Trapper II", "Dodge traps half the time.", 300, 7),
			("thickskin1", "Thick Skin", "Ignore 1 hit in 10.", 300, 6),
			("sprint1", "Sprint I", "Faster with the hammer.", 100, 2), ("sprint2", "Sprint II", "Even faster with the hammer.", 300, 6),
			("traveler1", "Traveler I", "One reserve weapon slot.", 150, 4), ("traveler2", "Traveler II", "Two reserve weapon slots.", 350, 8),
			("archer1", "Bow", "Bows can be found in chests.", 100, 2), ("archer2", "Archer II", "Exploding arrows.", 250, 5), ("archer3", "Archer III", "Arrows can be picked up again.", 400, 8),
			("boom1", "Boom I", "Bigger bomb blasts.", 150, 4), ("boom2", "Boom II", "Biggest bomb blasts.", 350, 8),
			("thief1", "Thief", "The dagger picks jail locks.", 200, 5),
			("compass1", "Compass", "The exit shows on the map.", 300, 7),
			("scifi1", "Sci-Fi", "Opens the last dungeon.", 500, 10),
			("vision1", "Torch", "Torches can be found in chests.", 150, 3),
		};

		/// <summary>
		/// Builds the shop scene: the UI, a card prefab, the coin panel, the keeper, the coin
		/// spawner, the cat, one shopItem per ShopItems row, and finally TVOSShop and shopManager
		/// wired to all of them.
		/// </summary>
		static void BuildShop()
		{
			GameObject cam = MainCamera(new Vector3(0, 1, -5));

			Transform canvas = Canvas();
			// The description and the begin text share the spot at y -300.
			Text playerCoins = Label("playerCoins", canvas, "0", 350, 850), description = Label("description", canvas, "", 0, -300);
			Text beginText = Label("beginText", canvas, "Tap an item to see what it does.", 0, -300);
			// The buy button image carries buyButton. Its BUY label and outline go to both
			// TVOSShop and shopManager.
			Image buyOutline = Picture("buyButton", canvas, 0, -500);
			Add<buyButton>(buyOutline.gameObject);
			Text buyText = Label("buyText", buyOutline.transform, "BUY");
			Image priceCoin = Picture("priceCoin", canvas, -60, -420);
			Text priceText = Label("priceText", canvas, "", 40, -420);
			// The PLAY label, not its picture, is what shopManager.continueButton and
			// TVOSShop.playText receive.
			Text continueText = Label("continueText", Picture("continue", canvas, 350, -850).transform, "PLAY >");
			GameObject leftArrow = Picture("leftArrow", canvas, -480, 0).gameObject, rightArrow = Picture("rightArrow", canvas, 480, 0).gameObject;
			// No reference is kept to the coins button picture.
			Picture("coinsButton", canvas, -350, 850);
			RectTransform container = Rect(Ui("shopContainer", canvas, 0, 0));

			// The card prefab is scaled to 0.75. Its price, sign and disabled "OWNED" label all
			// sit at y -120, and its icon carries pressIcon. shopManager receives the card's
			// RectTransform as shopCard.
			GameObject card = Prefab(Ui("shopCard", null));
			card.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			Label("name", card.transform, "", 0, 120);
			Label("price", card.transform, "", 0, -120);
			Add<pressIcon>(Picture("icon", card.transform).gameObject);
			Picture("sign", card.transform, 0, -120);
			Label("purchased", card.transform, "OWNED", 0, -120).enabled = false;
			Picture("background", card.transform);

			// The coin panel holds the ad, remove-ads, coin, chest, epic and rate entries. It
			// starts inactive and is handed over as getCoinsObj.
			GameObject panel = Ui("coinPanel", canvas);
			GameObject adButton = Picture("adButton", panel.transform, 0, 400).gameObject;
			Text adText = Label("adText", adButton.transform, "WATCH AN AD\nGet 100 Coins!");
			Image adIcon = Picture("adIcon", adButton.transform, -200, 0);
			Image removeButton = Picture("removeButton", panel.transform, 0, 200);
			Text removeText = Label("removeText", removeButton.transform, "REMOVE ADS");
			Image removeIcon = Picture("removeIcon", removeButton.transform, -200, 0);
			Text coinText = Label("coinText", panel.transform, "1000 COINS", 0, 0), chestButton = Label("chestButton", panel.transform, "5000 COINS", 0, -200);
			Text epicButton = Label("epicButton", panel.transform, "EPIC WEAPONS", 0, -400), rateText = Label("rateText", panel.transform, "RATE", 0, -600);
			panel.SetActive(false);
			// The fader's colour is set to opaque black (alpha 1).
			faderManager fader = Fader("fader", canvas, true);
			fader.GetComponent<Image>().color = new Color(0, 0, 0, 1);

			// shopKeeper sits on the root and drives the Animator on the child "keeper".
			// shopManager.shopKeeper is that child, not the root.
			GameObject keeperRoot = Obj("shopKeeper", null, new Vector3(0, 0, 4));
			GameObject keeper = Obj("keeper", keeperRoot.transform);
			Animator anim = Add<Animator>(keeper);
			Add<shopKeeper>(keeperRoot, k => k.anim = anim);

			// A single coin prefab with a Rigidbody is shared by coinSpawner and catManager.
			GameObject coin = Prefab(Obj("coin"));
			Add<Rigidbody>(coin);
			GameObject spawnerObj = Obj("coinSpawner", null, new Vector3(0, 3, 3));
			Transform coinPos = Obj("coinPos", spawnerObj.transform).transform;
			coinSpawner spawner = Add<coinSpawner>(spawnerObj, s => { s.coinPrefab = coin; s.coinPos = coinPos; });

			// The cat sits at (2,0,4) with a particle child one unit up. Its dollarSign and zSign
			// are new textures that only carry names.
			GameObject catObj = Obj("cat", null, new Vector3(2, 0, 4));
			SoundEffects(catObj);
			ParticleSystemRenderer zParticle = Add<ParticleSystemRenderer>(Obj("zParticle", catObj.transform, new Vector3(0, 1, 0)), r => r.sharedMaterial = Material("zParticle"));
			Add<ParticleSystem>(zParticle.gameObject);
			Add<catManager>(catObj, c =>
			{
				c.cat = catObj.transform; c.zParticle = zParticle; c.dollarSign = new Texture2D { name = "dollarSign" }; c.zSign = new Texture2D { name = "zSign" };
				c.coin = coin; c.coinSound = Clip("coins"); c.dontTouch = Clip("catHiss");
			});

			// Every non-weapon item shares this one perkModel prefab.
			GameObject perkModel = Prefab(Obj("perkModel"));
			Add<modelIcon>(perkModel);
			// items[i] is built from ShopItems[i], so the card order matches the table order.
			shopItem[] items = new shopItem[ShopItems.Length];
			for (int i = 0; i < items.Length; i++)
			{
				var (id, name, desc, price, level) = ShopItems[i];
				// Only archer1 and vision1 count as weapons. Each gets its own model; "Bow", for
				// example, yields "BowModel" with mesh and material "Bow" and an epic skin using
				// "epicBow".
				bool weapon = id == "archer1" || id == "vision1";
				GameObject model = perkModel;
				if (weapon)
				{
					model = Prefab(Obj(name + "Model"));
					Add<modelIcon>(model);
					Add<MeshFilter>(model, f => f.mesh = new Mesh { name = name });
					Add<MeshRenderer>(model, r => r.sharedMaterial = Material(name));
					Add<skinManager>(model, s => s.skins = new[] { new skin { name = "epic", mesh = new Mesh { name = "epic" + name }, material = Material("epic" + name) } });
				}
				// The four localized descriptions are set to empty strings.
				items[i] = new shopItem { id = id, name = name, description = desc, frenchDesc = "", germanDesc = "", spanishDesc = "", italianDesc = "", price = price, requiredLevel = level, model = model };
			}

			GameObject music = Obj("shopMusic");
			// The ambience loops, and Play is called in the initializer, so it starts while the
			// scene is being built.
			Add<AudioSource>(music, a => { a.clip = Clip("shopAmbience", 30); a.loop = true; a.Play(); });
			Add<shopMusic>(music);
			GameObject manager = Obj("shopManager");
			// The manager object exists before TVOSShop so that TVOSShop.shopManager can point at
			// it. The manager's sound and shopManager component are added afterwards.
			GameObject tvos = Obj("TVOSController");
			Add<TVOSShop>(tvos, t =>
			{
				// The selector is a new picture under the canvas, and its rect is stored as
				// selectorRect.
				t.leftArrow = leftArrow.GetComponent<Image>(); t.rightArrow = rightArrow.GetComponent<Image>(); t.shopSelector = Picture("selector", canvas);
				t.selectorRect = Rect(t.shopSelector.gameObject); t.playText = continueText; t.buyText = buyText; t.buyOutline = buyOutline;
				t.shopManager = manager; t.beepSound = Clip("beep");
			});
			SoundEffects(manager);
			Add<shopManager>(manager, s =>
			{
				s.shopItems = items; s.shopCard = Rect(card); s.shopContainer = container; s.leftArrow = leftArrow; s.rightArrow = rightArrow;
				s.playerCoins = playerCoins; s.description = description; s.beginText = beginText; s.spawner = spawner;
				s.coinSound = Clip("coins"); s.buttonSound = Clip("button"); s.lockImage = Sprite("lock");
				s.buyOutline = buyOutline; s.buyText = buyText; s.priceCoin = priceCoin; s.priceText = priceText;
				s.continueButton = continueText; s.fader = fader.gameObject; s.shopKeeper = keeper;
				s.getCoinsObj = panel; s.adText = adText; s.adIcon = adIcon; s.adButton = adButton; s.removeText = removeText; s.removeIcon = removeIcon;
				s.removeButton = removeButton; s.epicButton = epicButton; s.chestButton = chestButton; s.coinText = coinText; s.rateText = rateText;
				// replaceAdIcon is the "freeCoins" sprite, and tvosShop links back to the
				// controller.
				s.replaceAdIcon = Sprite("freeCoins"); s.tvosShop = tvos;
			});
		}
	}
}
