// Experience screen (J24) and shop (J25).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ExperienceShopTests : GameTest
	{
		/// <summary>Starts at the menu with the saved keys, then loads <paramref name="scene"/> as the level's exit, death or menu would.</summary>
		void Open(string scene, string language, params (string key, int value)[] prefs)
		{
			Start(language);
			Do("frames 2");
			foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
			Application.LoadLevel(scene);
			Do("frames 1");
		}

		static string TextOf(string path) => Find(path).GetComponent<Text>().text;

		[Fact]
		public void ExperienceTalliesLevelsUpOpensTheChestAndPostsAGameOver()
		{
			// Completed stage: 2 crystals with academic1 = 30 xp passes level 1's 15 xp; the chest pays and the shop follows.
			Open("experience", "French", ("crystalsFound", 2), ("academic1", 1), ("coins", 10), ("currentHealth", 2));
			Do("wait 2.5");
			Assert.Equal("Niveau 2 acquit!", TextOf("leveledUp"));
			Assert.Equal(1, PlayerPrefs.GetInt("playerLevel"));
			Do("tap 540 960", "tap 540 960", "tap 540 960", "wait 1.5");
			Assert.Contains("[services] event: expChest", Log);
			Assert.Equal(31, PlayerPrefs.GetInt("coins"));
			Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
			Do("wait 2");
			Assert.Equal("shop", Application.loadedLevelName);
			Assert.Equal("game", PlayerPrefs.GetString("shopLoadScene"));

			// No level-up: the ad runs, then the boss stage that bossNext asks for.
			Open("experience", null, ("playerLevel", 3), ("familySaved", 1), ("bossNext", 1));
			Do("wait 7");
			Assert.Contains("[ads] rewarded ad shown", Log);
			Assert.Equal("boss", Application.loadedLevelName);
			Assert.Equal(0, PlayerPrefs.GetInt("bossNext"));

			// Game over: the score is posted, the unused share button posts and goes, rate, then the menu.
			Open("experience", null, ("isGameOver", 1), ("playerLevel", 2), ("enemiesKilled", 2), ("experience", 120), ("usedFacebook", 1));
			Do("wait 4");
			Assert.Equal("Score: 120", TextOf("scoreText"));
			Assert.Contains("[services] score: 120", Log);
			Assert.Equal(30, PlayerPrefs.GetInt("leftoverXp"));
			Assert.NotNull(Find("twitterButton"));
			Assert.Null(Find("facebookButton"));
			Do("press experienceManager postToTwitter", "press experienceManager rateApp");
			Assert.Contains("[share] posted to Twitter", Log);
			Assert.Null(Find("twitterButton"));
			Assert.Contains("OpenURL: market://details?id=com.galledex.hammerbomb", Log);
			Assert.DoesNotContain("Error:", Log);
			Do("press experienceManager cancelPost", "wait 1.1");
			Assert.Equal("menu", Application.loadedLevelName);
		}

		[Fact]
		public void ShopSellsPerksGivesAdAndCatCoinsAndLeaves()
		{
			Open("shop", null, ("coins", 160), ("playerLevel", 2), ("firstTimePlaying", 1), ("firstShopTime", 1));
			PlayerPrefs.SetString("shopLoadScene", "game");
			Do("wait 0.5");
			Assert.Equal("50", TextOf("Canvas/shopContainer/looter1/price"));
			Assert.Equal("Lvl 6", TextOf("Canvas/shopContainer/radar2/price"));
			Assert.Equal("Torch", Find("Canvas/shopContainer/vision1/TorchModel(Clone)").GetComponent<MeshFilter>().mesh.name);

			// Too low a level, then too few coins: nothing is bought and the buy button stays hidden.
			Do("press shopManager clickedPurchase 1", "press shopManager clickedItem 1");
			Assert.EndsWith("Unlocks at level 4.", TextOf("description"));
			Do("press shopManager clickedItem 0", "press buyButton purchaseItem");
			Assert.True(Find("keeper").GetComponent<Animator>().GetBool("happy"));
			Do("wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("looter1"));
			Assert.Contains("[services] event: buyPerk", Log);
			Assert.Equal("110", TextOf("playerCoins"));
			Assert.True(Find("Canvas/shopContainer/looter1/purchased").GetComponent<Text>().enabled);
			Do("press shopManager clickedPurchase 15", "press Canvas/shopContainer/endure1/icon showInfo");
			Assert.False(Find("buyButton").GetComponent<Image>().enabled);
			Assert.Equal(0, PlayerPrefs.GetInt("looter2") + PlayerPrefs.GetInt("endure1"));

			// A page to the right: card 0 of that page is item 3.
			Do("swipe left", "press shopManager clickedItem 0");
			Assert.Equal(1, PlayerPrefs.GetInt("scrollPos"));
			Assert.StartsWith("30% chance of a key", TextOf("description"));

			// Coin panel: billing unpaid gives nothing; the ad gives 100; a paid coin sack 1000.
			Do("press shopManager openCoinPanel", "press shopManager buyCoinSack", "press shopManager buyEpicWeapons", "press shopManager watchAdForCoins", "wait 1");
			Assert.Contains("[billing] coin sack: unpaid, nothing granted", Log);
			Assert.Equal(210, PlayerPrefs.GetInt("coins"));
			Find("iapManagerAndroid").GetComponent<Billing>().paidForTest = true;
			Do("press shopManager buyCoinSack", "wait 1");
			Assert.Equal(1210, PlayerPrefs.GetInt("coins"));

			// The daily cat: 100 coins once, then its refusal; the coins are kept through the next purchase.
			Do("press cat catPressed", "wait 1", "press cat catPressed");
			Assert.Equal("catHiss", Find("cat").GetComponent<AudioSource>().lastOneShot.name);
			Do("press shopManager clickedItem 0", "press buyButton purchaseItem", "wait 1");
			Assert.Equal(1235, PlayerPrefs.GetInt("coins"));
			Assert.Equal("1235", TextOf("playerCoins"));

			Assert.DoesNotContain("Error:", Log);
			Do("press shopManager sceneLevelLoad", "wait 1.1");
			Assert.Equal("game", Application.loadedLevelName);
		}
	}
}
