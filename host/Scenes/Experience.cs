// The "experience" scene: the xp tally (experienceManager), the level-up chest (experienceChest), the game-over post panel and the fader.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the screen that tallies experience after a level: a camera, a canvas of labels
		/// that start empty or hidden, a hidden post panel, a fader that starts opaque black, and
		/// coin, heart and rainbow props. experienceChest and experienceManager share the empty
		/// "experienceManager" object. The object is created before the chest so the chest can
		/// point at it. The manager component is added last, once the chest exists and can be
		/// handed to it.
		/// </summary>
		static void BuildExperience()
		{
			// A new camera faces +Z, so from z -5 the chest at z 3 and the rainbow at z 5 lie
			// ahead of it.
			GameObject cam = MainCamera(new Vector3(0, 0, -5));

			Transform canvas = Canvas();
			Text levelComplete = Label("levelComplete", canvas, "", 0, 700);
			Text gameOverText = Label("gameOverText", canvas, "GAME OVER", 0, 600);
			gameOverText.enabled = false;
			GameObject sirHammerBomb = Picture("sirHammerBomb", canvas, 0, -400).gameObject;
			sirHammerBomb.SetActive(false);
			// The bar Image sits inside an "xpBar" holder; the manager gets the bar as both
			// gradientBar and gradientImage.
			Image bar = Picture("gradientBar", Ui("xpBar", canvas, 0, 300).transform);
			// Width 0 and height 40: the bar starts with no width.
			Rect(bar.gameObject).sizeDelta = new Vector2(0, 40);
			Text currentLevel = Label("currentLevel", canvas, "", -350, 300), targetLevel = Label("targetLevel", canvas, "", 350, 300);
			Text leveledUp = Label("leveledUp", canvas, "", 0, 450), xpTotal = Label("xpTotal", canvas, "", 0, 380);
			leveledUp.enabled = xpTotal.enabled = false;
			// Each name becomes its textClass's name, in this order, and every row label starts
			// disabled.
			string[] rows = { "crystals", "rescues", "enemies", "timeBonus", "questBonus" };
			textClass[] xpText = new textClass[rows.Length];
			for (int i = 0; i < rows.Length; i++)
			{
				Text row = Label(rows[i], canvas);
				row.enabled = false;
				xpText[i] = new textClass { name = rows[i], text = row, rect = Rect(row.gameObject) };
			}
			Image coinIcon = Picture("coinIcon", canvas, -60, -700);
			Text coinText = Label("coinText", canvas, "", 40, -700), tapText = Label("tapText", canvas, "TAP TO OPEN", 0, -800);
			// These stay off at build time; the chest receives all three.
			coinIcon.enabled = coinText.enabled = tapText.enabled = false;

			GameObject post = Ui("post", canvas);
			Text scoreText = Label("scoreText", post.transform, "", 0, 200);
			GameObject twitter = Picture("twitterButton", post.transform, -200, 0).gameObject;
			GameObject facebook = Picture("facebookButton", post.transform, 200, 0).gameObject;
			Picture("rateButton", post.transform, 0, -200);
			Picture("cancelButton", post.transform, 0, -400);
			// The share buttons go to the manager as one-element activeTwitter and activeFacebook
			// arrays; the rate and cancel pictures are not passed to anything.
			post.SetActive(false);
			faderManager fader = Fader("fader", canvas, false);
			// Alpha 1 replaces Fader's transparent colour, so with autoFadeIn false the scene
			// opens on a black screen.
			fader.GetComponent<Image>().color = new Color(0, 0, 0, 1);

			// Coin and heart are inactive prefabs with Rigidbodies, so their active copies fall
			// under gravity.
			GameObject coin = Prefab(Obj("coin"));
			Add<Rigidbody>(coin);
			GameObject heart = Prefab(Obj("heart"));
			Add<Rigidbody>(heart);
			GameObject rainbow = Obj("rainbow", null, new Vector3(0, -1.5f, 5));
			// Alpha 0: the rainbow is invisible until something raises it.
			Add<SpriteRenderer>(rainbow, s => s.color = new Color(1, 1, 1, 0));
			Add<rainbowFader>(rainbow);

			GameObject manager = Obj("experienceManager");
			GameObject chestObj = Obj("experienceChest", null, new Vector3(0, 6, 3));
			SoundEffects(chestObj);
			GameObject model = Obj("model", chestObj.transform);
			Transform hinge = Obj("chestHinge", model.transform, new Vector3(0, 0.4f, -0.4f)).transform;
			experienceChest chest = Add<experienceChest>(chestObj, c =>
			{
				c.coin = coin; c.heart = heart; c.chestHinge = hinge; c.model = model;
				c.hitSound = Clip("chestHit"); c.coinSound = Clip("coins"); c.completeSound = Clip("chestOpen");
				c.coinText = coinText; c.coinIcon = coinIcon; c.completeText = levelComplete; c.rainbow = rainbow; c.tapText = tapText;
				c.expManager = manager;
			});

			SoundEffects(manager, a => a.clip = Clip("xpTick", 1));
			Add<experienceManager>(manager, m =>
			{
				m.colors = new[] { new Color(0.5f, 0.5f, 0.5f), new Color(0.3f, 0.6f, 1), new Color(0.3f, 1, 0.4f), new Color(1, 0.3f, 0.3f), new Color(1, 0.8f, 0.2f), new Color(0.8f, 0.4f, 1) };
				m.gradientBar = Rect(bar.gameObject); m.gradientImage = bar;
				m.currentLevel = currentLevel; m.targetLevel = targetLevel; m.xpText = xpText;
				m.leveledUp = leveledUp; m.levelComplete = levelComplete; m.xpTotal = xpTotal; m.gameOverText = gameOverText;
				m.fader = fader.gameObject; m.levelUpSound = Clip("levelUp"); m.chest = chest; m.sirHammerBomb = sirHammerBomb;
				m.scoreText = scoreText; m.post = post; m.activeTwitter = new[] { twitter }; m.activeFacebook = new[] { facebook };
				// GameObject.Find returns only active objects in loaded scenes. Here that is
				// boot's persistent androidPost, or null when boot has not run.
				m.androidPost = GameObject.Find("androidPost");
			});
		}
	}
}
