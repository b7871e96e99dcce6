// The "options" scene: two pages (the option rows, then the credits), its TVOS controller and the fader.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The credits text shown on page 2 of the options scene. It is placed in a label that
		/// carries localizeCredits.
		/// </summary>
		const string Credits = "- Game Design -\nDana Whitfield\nMarcus Ellery\n\n- Artists -\nOwen Caldera\nDana Whitfield\nLiam Thorne\n\n- Code -\nMarcus Ellery\n\n- Music -\nNoah Brandt\n\nSpecial Thanks!\nOur Testers and Families";

		/// <summary>
		/// Builds the options scene: a localized title, two pages of labels, the navigation images
		/// and then three managers that receive those references.
		/// </summary>
		static void BuildOptions()
		{
			GameObject cam = MainCamera(new Vector3(0, 1, -5));

			Transform canvas = Canvas();
			Image title = Picture("title", canvas, 0, 800);
			title.sprite = Sprite("title");
			// The title starts with the "title" sprite. localizeSprite maps four language names to
			// their own title sprites.
			Add<localizeSprite>(title.gameObject, l => l.languageSprite = new[]
			{
				new localizedSprite { language = "French", sprite = Sprite("titleFrench") },
				new localizedSprite { language = "German", sprite = Sprite("titleGerman") },
				new localizedSprite { language = "Spanish", sprite = Sprite("titleSpanish") },
				new localizedSprite { language = "Italian", sprite = Sprite("titleItalian") },
			});
			// page2 sits 1000 units to the right of page1 inside "pages". pageManager receives
			// that RectTransform as pageCanvas.
			RectTransform pages = Rect(Ui("pages", canvas));
			Transform page1 = Ui("page1", pages).transform;
			// The first four rows follow the order optionsManager.tvosSelect flips for rows 1 to
			// 4: music, sounds, d-pad, head-bob. TVOSOptions receives all five rows as textUI.
			Text[] rows =
			{
				Label("musicText", page1, "MUSIC", 0, 400), Label("soundsText", page1, "SOUNDS", 0, 200),
				Label("dpadText", page1, "D-PAD", 0, 0), Label("headbobText", page1, "HEAD-BOB", 0, -200),
				Label("creditsText", page1, "CREDITS", 0, -400),
			};
			Add<localizeCredits>(Label("credits", Ui("page2", pages, 1000, 0).transform, Credits).gameObject);
			Image backButton = Picture("backButton", canvas, -400, 850);
			Image leftArrow = Picture("leftArrow", canvas, -450, -800);
			Image rightArrow = Picture("rightArrow", canvas, 450, -800);
			Text pageIndex = Label("pageIndex", canvas, "Page 1/2", 0, -800);
			Image fader = Fader("fader", canvas, true).GetComponent<Image>();

			GameObject options = Obj("optionsManager");
			// optionsManager keeps the fader; its back action sends doFadeOut to it, waits 1
			// second and loads "menu".
			Add<optionsManager>(options, o => o.fader = fader);
			GameObject pageObj = Obj("pageManager");
			SoundEffects(pageObj);
			Add<pageManager>(pageObj, p => { p.leftArrow = leftArrow; p.rightArrow = rightArrow; p.pageIndex = pageIndex; p.pageCanvas = pages; p.blipSound = Clip("blip"); });
			GameObject tvos = Obj("TVOSController");
			SoundEffects(tvos);
			Add<TVOSOptions>(tvos, t => { t.textUI = rows; t.backButton = backButton; t.optionsManager = options; t.beepSound = Clip("beep"); });
		}
	}
}
