// The "menu" scene: the title menu, the intro cutscene objects, the eye, the TVOS controller and the fader.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the menu scene in dependency order: first the camera, the UI and the world
		/// objects, then the managers, whose initializers take references to the objects already
		/// built. Moving a manager above the objects it references would hand it references that do
		/// not exist yet.
		/// </summary>
		static void BuildMenu()
		{
			// The camera gets a shake setup (intensity 0.1, speed 20) and an introShake with a 1.5
			// delay. It is also one of the objects introManager activates.
			GameObject cam = MainCamera(new Vector3(0, 1, -5));
			Add<cameraManager>(cam, c => { c.shakeIntensity = 0.1f; c.shakeSpeed = 20; });
			Add<introShake>(cam, s => s.delay = 1.5f);

			Transform canvas = Canvas();
			CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
			// The title is kept as a RectTransform because introManager.title takes the rect, not
			// the image.
			RectTransform title = Rect(Picture("title", canvas, 0, 600).gameObject);
			GameObject playButton = Picture("playButton", canvas, 0, 0).gameObject;
			// The "TAP TO PLAY" text starts disabled. menuManager receives it as readyButton.
			Text readyText = Label("readyText", playButton.transform, "TAP TO PLAY");
			readyText.enabled = false;
			// The NEW RUN and CONTINUE buttons sit at x -250 and 250 and start inactive. Both
			// menuManager and introManager receive them.
			GameObject newRunButton = Picture("newRunButton", canvas, -250, 0).gameObject;
			Label("text", newRunButton.transform, "NEW RUN");
			newRunButton.SetActive(false);
			GameObject continueButton = Picture("continueButton", canvas, 250, 0).gameObject;
			Label("text", continueButton.transform, "CONTINUE");
			continueButton.SetActive(false);
			// The stage selector at y -200 holds a STAGE 1 label and a depth label, which
			// depthManager fills through depthText. The selector starts inactive and is passed as
			// menuManager.depthObj and introManager.selectStage.
			GameObject selectStage = Ui("selectStage", canvas, 0, -200);
			Label("stage1Button", selectStage.transform, "STAGE 1", -250, 0);
			Text depthText = Label("depthButton", selectStage.transform, "", 250, 0);
			Add<depthManager>(depthText.gameObject, d => d.depthText = depthText);
			selectStage.SetActive(false);
			RectTransform exitButton = Rect(Picture("exitButton", canvas, 450, 850).gameObject);
			RectTransform shopButton = Rect(Picture("shopButton", canvas, -350, -800).gameObject);
			RectTransform crescentIcon = Rect(Picture("crescentIcon", canvas, 0, -800).gameObject);
			RectTransform optionsIcon = Rect(Picture("optionsIcon", canvas, 350, -800).gameObject);
			Add<gameServicesButton>(Picture("achievementsButton", canvas, 450, -650).gameObject);
			// The skip prompt starts inactive. Only introManager.skip refers to it.
			GameObject skip = Label("skip", canvas, "TAP TO SKIP", 0, -900).gameObject;
			skip.SetActive(false);
			// Only the fader's Image is passed on, as menuManager.fader.
			Image fader = Fader("fader", canvas, true).GetComponent<Image>();

			GameObject shopIcon = Obj("shopIcon", null, new Vector3(-2, 0, 3));
			GameObject menuEyeObj = Obj("menuEye", null, new Vector3(0, 2, 6));
			Add<Animator>(menuEyeObj);
			// The eye gets an Animator and two animClass entries: "look" with length 1.5 and
			// "blink" with length 0.5.
			Add<menuEye>(menuEyeObj, e => e.animations = new[] { new animClass { name = "look", length = 1.5f }, new animClass { name = "blink", length = 0.5f } });

			// The intro object is the parent of every cutscene piece and carries the footstep
			// AudioSource that introManager uses as audioSource.
			GameObject intro = Obj("intro");
			AudioSource introAudio = SoundEffects(intro, a => a.clip = Clip("footstep", 0.2f));
			GameObject firstHb = Obj("firstHb", intro.transform, new Vector3(0, 0, 2));
			// firstHb is set to move from (0,0,2) to (0,0,0) over 2 with a delay of 2. secondHb
			// goes from (1,0,2) to (1,0,-1) over 1.5 and has no delay set.
			Add<characterAnimator>(firstHb, a => { a.startPos = new Vector3(0, 0, 2); a.endPos = new Vector3(0, 0, 0); a.delay = 2; a.totalTime = 2; });
			GameObject secondHb = Obj("secondHb", intro.transform, new Vector3(1, 0, 2));
			Add<characterAnimator>(secondHb, a => { a.startPos = new Vector3(1, 0, 2); a.endPos = new Vector3(1, 0, -1); a.totalTime = 1.5f; });
			GameObject zzz = Obj("zzz", secondHb.transform, new Vector3(0, 1, 0));
			GameObject door = Obj("door", intro.transform, new Vector3(0, 0, 4));
			// The door is set to turn from yaw 0 to yaw 90 over 0.5.
			Add<characterAnimator>(door, a => { a.startRot = Vector3.zero; a.endRot = new Vector3(0, 90, 0); a.totalTime = 0.5f; });
			GameObject introSounds = Obj("introSounds", intro.transform);
			AudioSource soundsSource = SoundEffects(introSounds);
			// introSound plays the creak through the AudioSource that was just added to the same
			// object, with delay 1.
			Add<introSound>(introSounds, s => { s.sound = Clip("creak"); s.delay = 1; s.source = soundsSource; });
			GameObject dialogueObj = Obj("dialogue", intro.transform);
			GameObject bubble = Obj("bubble", dialogueObj.transform);
			Add<TextMesh>(bubble, t => t.text = "...");
			// The dialogue's only object is the "..." bubble, with delay 4 and deactivateOnStart
			// set.
			Add<dialogue>(dialogueObj, d => { d.objs = new[] { bubble }; d.delay = 4; d.deactivateOnStart = true; });

			// The backdrop maze: no Player, no HUD, spawn ranges left at 0; not named "mazeManager", which the game's scripts look up.
			Add<mazeManager>(Obj("menuMaze"), m => { m.isForMenu = true; m.cellTypes = new[] { CellPrefab("menuCell", true, null) }; });

			// The menu object is created before TVOSMenu because TVOSMenu.menuManager needs it.
			// Its menuManager component is added only afterwards.
			GameObject menu = Obj("menuManager");
			SoundEffects(menu);
			GameObject tvos = Obj("TVOSController");
			SoundEffects(tvos);
			Add<TVOSMenu>(tvos, t =>
			{
				// Each "selected" highlight is a picture parented to the shop button, the play
				// button or the options icon, so the highlight follows its button.
				t.shopSelection = Picture("selected", shopButton).GetComponent<Image>();
				t.playSelection = Picture("selected", playButton.transform).GetComponent<Image>();
				t.optionsSelection = Picture("selected", optionsIcon).GetComponent<Image>();
				t.menuManager = menu; t.beepSound = Clip("beep");
			});
			Add<menuManager>(menu, m =>
			{
				m.readyButton = readyText; m.canvas = scaler; m.fader = fader; m.cam = cam.GetComponent<Camera>();
				m.intro = intro; m.shopIcon = shopIcon; m.shopButton = shopButton; m.crescentIcon = crescentIcon; m.optionsIcon = optionsIcon;
				m.newRunButton = newRunButton; m.continueButton = continueButton; m.playButton = playButton; m.depthObj = selectStage;
				m.buttonSound = Clip("button"); m.tvosController = tvos;
			});
			Add<introManager>(intro, i =>
			{
				i.firstHb = firstHb; i.secondHb = secondHb; i.door = door; i.zzz = zzz;
				// The five objects introManager activates are firstHb, door, cam, introSounds and
				// dialogueObj. secondHb and zzz are absent; they reach introManager only through
				// their own fields.
				i.activateObjs = new[] { firstHb, door, cam, introSounds, dialogueObj };
				i.title = title; i.play = Rect(playButton); i.newRun = Rect(newRunButton); i.continueButton = Rect(continueButton);
				i.selectStage = Rect(selectStage); i.exitButton = exitButton; i.menu = menu;
				i.audioSource = introAudio; i.upSound = Clip("up"); i.skip = skip;
			});
		}
	}
}
