/*
 * Runs the revive panel shown at game over. Outside boss mode it offers a coin-bought revive whose
 * price rises with each purchase, plus one ad revive. In boss mode it offers only the ad, which
 * reloads the "boss" scene. Progress lives in PlayerPrefs under "purchaseRevives", "adRevives",
 * "coins" and "isGameOver", so it carries across scenes and sessions. Start must run before any
 * revive or cancel, since it finds the player. openPanel must call setPurchasePrice before setAd,
 * because setAd compares coins against the purchaseCost that setPurchasePrice sets.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class reviveManager : MonoBehaviour
{
    /// <summary>
    /// When true, the buy controls are hidden, a revive loads the "boss" scene, and an ad revive is
    /// not recorded as used.
    /// </summary>
    public bool bossRevive;

    public Text title;

    public Text priceText;

    public Image coinIcon;

    public Image buyIcon;

    public Text adText;

    public Image adIcon;

    public RectTransform adTextRect;

    public RectTransform adIconRect;

    public Sprite heartIcon;

    public Sprite cancelIcon;

    public GameObject revivePanel;

    /// <summary>
    /// Found by name in Start; cancelRevive and doRevive broadcast to it.
    /// </summary>
    private GameObject player;

    private int purchaseRevives;

    /// <summary>
    /// Keeps its last value when buying is hidden (starts at 0), so setAd's coin check then
    /// compares against that.
    /// </summary>
    private int purchaseCost;

    private int adRevives;

    /// <summary>
    /// Once setAd clears this, openPanel never shows the panel again for this instance; nothing
    /// sets it back.
    /// </summary>
    private bool canShow;

    private bool canBuy;

    public reviveManager()
    {
        canShow = true;
        canBuy = true;
    }

    public virtual void Start()
    {
        // Index 0 and 2 are boss titles (with and without a stored ad revive), 1 is the boss ad
        // caption, 3 the normal ad caption; each language swaps the whole four-entry array.
        var captions = new string[] { "Try again?", "Revive!", "Watch ad to retry?", "Free revive!" };
        var language = Application.systemLanguage.ToString();
        if (language == "French") { captions = new string[] { "Réessayer?", "Revivre!", "Recommencez?", "Ravivent gratuit!" }; }
        if (language == "German") { captions = new string[] { "Versuch es noch einmal?", "Wiederbeleben!", "Wiederholen?", "Freie beleben!" }; }
        if (language == "Spanish") { captions = new string[] { "Inténtalo de nuevo?", "Resucitar!", "Rever?", "Revivir gratuito!" }; }
        if (language == "Italian") { captions = new string[] { "Riprova?", "Resuscita!", "Riprova?", "Rivivere libero!" }; }
        // This local value, read under its own key, only picks captions here; the field of the
        // same name is filled from "adRevives" in setAd.
        var adRevives = PlayerPrefs.GetInt("dsrmvd1");
        if (bossRevive)
        {
            priceText.enabled = false;
            coinIcon.enabled = false;
            buyIcon.enabled = false;
            // With the buy controls hidden, x = 0 moves the ad text and icon to their parent's
            // origin.
            var adTextPos = adTextRect.localPosition;
            adTextPos.x = 0;
            adTextRect.localPosition = adTextPos;
            var adIconPos = adIconRect.localPosition;
            adIconPos.x = 0;
            adIconRect.localPosition = adIconPos;
            if (adRevives > 0)
            {
                title.text = captions[0];
                adText.text = captions[1];
                adIcon.sprite = heartIcon;
            }
            else
            {
                title.text = captions[2];
            }
        }
        else if (adRevives > 0)
        {
            adText.text = captions[3];
            adIcon.sprite = heartIcon;
        }
        // The panel starts hidden and appears only through openReviveMenu.
        closePanel();
        player = GameObject.Find("Player");
    }

    public virtual void openReviveMenu()
    {
        openPanel();
    }

    public virtual void watchAdForRevive()
    {
        Debug.Log("Watch ad revive.");
        var adManager = GameObject.Find("adManager");
        // With an adManager present, the revive is handed to it along with this gameObject;
        // without one, adFinished runs at once so the revive still happens.
        if (adManager != null)
        {
            adManager.SendMessage("ForceRewardedAd", this.gameObject);
            return;
        }
        adFinished();
    }

    public virtual void buyRevive()
    {
        Debug.Log("Bought revive.");
        var getUI = GameObject.Find("uiManager");
        // Coins are taken by sending a negative amount to addCoins, using the price set on the
        // last open; the stored count then rises, so the next open asks more.
        getUI.SendMessage("addCoins", -purchaseCost);
        purchaseRevives = PlayerPrefs.GetInt("purchaseRevives") + 1;
        PlayerPrefs.SetInt("purchaseRevives", purchaseRevives);
        doRevive();
    }

    public virtual void cancelRevive()
    {
        PlayerPrefs.SetInt("isGameOver", 1);
        Debug.Log("Canceled revive.");
        closePanel();
        // gameOver is optional for receivers, unlike revivePlayer in doRevive.
        player.BroadcastMessage("gameOver", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void adFinished()
    {
        if (!bossRevive)
        {
            // Marks the single ad revive as spent; setAd dims the ad button on later opens.
            PlayerPrefs.SetInt("adRevives", 1);
        }
        doRevive();
    }

    public virtual void doRevive()
    {
        PlayerPrefs.SetInt("isGameOver", 0);
        if (!bossRevive)
        {
            // Sent with default options, so some object under the player is expected to handle it.
            player.BroadcastMessage("revivePlayer");
            closePanel();
            return;
        }
        closePanel();
        // Boss revives close the panel first, then fade and reload the boss scene.
        StartCoroutine(doBossRevive());
    }

    public virtual void openPanel()
    {
        // Stays 1 while the panel is open; doRevive resets it to 0 and cancelRevive leaves it at
        // 1.
        PlayerPrefs.SetInt("isGameOver", 1);
        setPurchasePrice();
        setAd();
        if (canShow) { revivePanel.SetActive(true); }
    }

    public virtual void closePanel()
    {
        revivePanel.SetActive(false);
    }

    public virtual void setPurchasePrice()
    {
        if (!bossRevive)
        {
            purchaseRevives = PlayerPrefs.GetInt("purchaseRevives");
            // Price by stored purchases: 0 gives 100, 1 gives 500, 2 gives 1000.
            if (purchaseRevives == 0) { purchaseCost = 100; }
            if (purchaseRevives == 1) { purchaseCost = 500; }
            if (purchaseRevives == 2) { purchaseCost = 1000; }
            // From the fourth revive on, buying is hidden and the ad controls are centred.
            if (purchaseRevives > 2)
            {
                priceText.enabled = false;
                coinIcon.enabled = false;
                buyIcon.enabled = false;
                var adTextPos = adTextRect.localPosition;
                adTextPos.x = 0;
                adTextRect.localPosition = adTextPos;
                var adIconPos = adIconRect.localPosition;
                adIconPos.x = 0;
                adIconRect.localPosition = adIconPos;
            }
            else
            {
                var num3 = PlayerPrefs.GetInt("coins");
                // Exactly the price is enough: with 500 coins, a 500 revive can be bought.
                if (num3 >= purchaseCost)
                {
                    // Exactly the price is enough: with 500 coins, a 500 revive can be bought.
                    priceText.color = Color.white;
                    var priceColor = priceText.color;
                    priceColor.a = 1;
                    priceText.color = priceColor;
                    var coinColor = coinIcon.color;
                    coinColor.a = 1;
                    coinIcon.color = coinColor;
                    var buyColor = buyIcon.color;
                    buyColor.a = 1;
                    buyIcon.color = buyColor;
                    buyIcon.raycastTarget = true;
                }
                else
                {
                    // Short of coins, for example 300 against 500, the price turns red, the buy
                    // controls are dimmed to 0.25 alpha, and the button stops taking clicks.
                    priceText.color = Color.red;
                    var priceColor = priceText.color;
                    priceColor.a = 0.25f;
                    priceText.color = priceColor;
                    var coinColor = coinIcon.color;
                    coinColor.a = 0.25f;
                    coinIcon.color = coinColor;
                    var buyColor = buyIcon.color;
                    buyColor.a = 0.25f;
                    buyIcon.color = buyColor;
                    buyIcon.raycastTarget = false;
                    canBuy = false;
                }
                priceText.text = purchaseCost.ToString();
            }
        }
        else
        {
            // Boss mode hides buying again on every open.
            priceText.enabled = false;
            coinIcon.enabled = false;
            buyIcon.enabled = false;
            var adTextPos = adTextRect.localPosition;
            adTextPos.x = 0;
            adTextRect.localPosition = adTextPos;
            var adIconPos = adIconRect.localPosition;
            adIconPos.x = 0;
            adIconRect.localPosition = adIconPos;
        }
    }

    public virtual void setAd()
    {
        if (!bossRevive)
        {
            adRevives = PlayerPrefs.GetInt("adRevives");
            // No ad revive spent yet, so the ad button stays usable.
            if (adRevives == 0) { Debug.Log("no ad revives found"); return; }
            Debug.Log("ad revives used up!");
            // The ad is spent and buying is exhausted, so no option is left: the panel is
            // suppressed and the game ends at once.
            if (PlayerPrefs.GetInt("purchaseRevives") > 2)
            {
                canShow = false;
                cancelRevive();
                return;
            }
            var textColor = adText.color;
            textColor.a = 0.25f;
            adText.color = textColor;
            var iconColor = adIcon.color;
            iconColor.a = 0.25f;
            adIcon.color = iconColor;
            // The spent ad button is dimmed and stops taking clicks.
            adIcon.raycastTarget = false;
            var num2 = PlayerPrefs.GetInt("coins");
            // The ad is spent and the coins are short, for example 400 against 500, so the game
            // ends without showing the panel.
            if (num2 < purchaseCost)
            {
                canShow = false;
                cancelRevive();
            }
        }
    }

    public virtual IEnumerator doBossRevive()
    {
        GameObject.Find("Canvas").BroadcastMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
        // A one-second wait gives the fade time to play before the scene changes.
        yield return new WaitForSeconds(1f / 1f);
        Application.LoadLevel("boss");
    }

    public virtual void Main()
    {
    }
}
