// Stand-ins for the outside services the game messages by object name: game services (leaderboard, events, achievements), rewarded ads, billing (always unpaid unless a test sets it), social share, Play-service sign-in. Each logs what it got.
using UnityEngine;

/// <summary>Game services ("AndroidLeaderboard"): logs each submission.</summary>
public class GameServices : MonoBehaviour
{
	public void submitEvent(string id) => Debug.Log("[services] event: " + id);
	public void submitAchievement(string id) => Debug.Log("[services] achievement: " + id);
	public void submitScore(int score) => Debug.Log("[services] score: " + score);
	public void loadAchievements() => Debug.Log("[services] achievements shown");
}

/// <summary>Rewarded ads ("adManager"): the ad runs to its end and the caller gets adFinished; the shop is told ads are on.</summary>
public class RewardedAds : MonoBehaviour
{
	public void ShowRewardedAd(GameObject caller) { Debug.Log("[ads] rewarded ad shown"); caller.SendMessage("adFinished", SendMessageOptions.DontRequireReceiver); }
	public void ForceRewardedAd(GameObject caller) { Debug.Log("[ads] forced rewarded ad shown"); caller.SendMessage("adFinished", SendMessageOptions.DontRequireReceiver); }
	public void checkShopStatus(GameObject caller) => caller.SendMessage("returnShopStatus", true, SendMessageOptions.DontRequireReceiver);
}

/// <summary>Billing ("iapManagerAndroid"): every purchase answers unpaid; only a test's own code setting paidForTest (a field, out of a
/// message's reach) lets a coin pack pay.</summary>
public class Billing : MonoBehaviour
{
	public bool paidForTest;

	public void purchaseCoinSack() => Buy("coin sack", 1000);
	public void purchaseCoinChest() => Buy("coin chest", 5000);
	public void purchaseEpicWeapons() => Buy("epic weapons", 0);
	public void purchaseRemoveAds() => Buy("remove ads", 0);

	void Buy(string item, int coins)
	{
		if (!paidForTest) { Debug.Log("[billing] " + item + ": unpaid, nothing granted"); return; }
		Debug.Log("[billing] " + item + ": paid");
		GameObject shop = GameObject.Find("shopManager");
		if (coins > 0 && shop != null) shop.SendMessage("iapAddCoins", coins, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Social share ("androidPost"): logs the post, marks it used and answers the caller.</summary>
public class SocialShare : MonoBehaviour
{
	public void postToTwitter(GameObject caller) => Post(caller, "Twitter", "usedTwitter", "twitterPostFinished");
	public void postToFacebook(GameObject caller) => Post(caller, "Facebook", "usedFacebook", "facebookPostFinished");

	void Post(GameObject caller, string site, string key, string answer)
	{
		Debug.Log("[share] posted to " + site);
		PlayerPrefs.SetInt(key, 1);
		caller.SendMessage(answer, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Play-service sign-in ("playServices"): connecting answers PlayerConnectd on the same object.</summary>
public class PlayServices : MonoBehaviour
{
	public void ConnectToPlaySertivce() { Debug.Log("[play services] connecting"); SendMessage("PlayerConnectd", SendMessageOptions.DontRequireReceiver); }
}
