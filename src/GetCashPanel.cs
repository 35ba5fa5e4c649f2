/*
 * UI panel for buying cash packs, showing the player's cash and offering rewarded videos and
 * Facebook sharing and invites. OnEnable copies pack prices and titles from StoreManager, but only
 * once the store is initialised. Update refreshes the cash label and video indicator every frame.
 * Each button plays a sound or logs an analytics event, then hands the work to StoreManager, AdMob
 * or GeneralManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCashPanel : MonoBehaviour
{
    public Text TotalCash;
    public Text CashPack20000PriceText;
    public Text CashPack30000PriceText;
    public Text CashPack40000PriceText;
    public Text CashPack50000PriceText;
    public Text CashPack75000PriceText;
    public Text CashPack100000PriceText;
    public Text CashPack20000TitleText;
    public Text CashPack30000TitleText;
    public Text CashPack40000TitleText;
    public Text CashPack50000TitleText;
    public Text CashPack75000TitleText;
    public Text CashPack100000TitleText;
    /// <summary>
    /// Shown while a rewarded video is loaded, so the player can see that Watch and Earn will work.
    /// </summary>
    public GameObject indicator;

    /// <summary>
    /// The screen is logged on every enable. When the store is not initialised, the labels keep
    /// whatever text they already had.
    /// </summary>
    void OnEnable()
    {
		GoogleAnalyticsV4.instance.LogScreen("GetCashPanel");
        if (StoreManager.instance.isInitialised == true)
        {
            CashPack20000PriceText.text = StoreManager.instance.iap_CoinPack1_Cost;
            CashPack20000TitleText.text = StoreManager.instance.iap_CoinPack1_Title;

            CashPack30000PriceText.text = StoreManager.instance.iap_CoinPack2_Cost;
            CashPack30000TitleText.text = StoreManager.instance.iap_CoinPack2_Title;

            CashPack40000PriceText.text = StoreManager.instance.iap_CoinPack3_Cost;
            CashPack40000TitleText.text = StoreManager.instance.iap_CoinPack3_Title;

            CashPack50000PriceText.text = StoreManager.instance.iap_CoinPack4_Cost;
            CashPack50000TitleText.text = StoreManager.instance.iap_CoinPack4_Title;

            CashPack75000PriceText.text = StoreManager.instance.iap_CoinPack5_Cost;
            CashPack75000TitleText.text = StoreManager.instance.iap_CoinPack5_Title;

            CashPack100000PriceText.text = StoreManager.instance.iap_CoinPack6_Cost;
            CashPack100000TitleText.text = StoreManager.instance.iap_CoinPack6_Title;
        }
    }

    /// <summary>
    /// Starts the purchase for pack 1 through StoreManager. The event is logged right away, before
    /// the purchase outcome is known, and the other pack buttons follow the same pattern.
    /// </summary>
    public void CashPack20000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack1_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack20000_Pressed", string.Empty, 0);
    }

    public void CashPack30000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack2_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack30000_Pressed", string.Empty, 0);
    }

    public void CashPack40000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack3_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack40000_Pressed", string.Empty, 0);
    }

    public void CashPack50000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack4_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack50000_Pressed", string.Empty, 0);
    }

    public void CashPack75000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack5_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack75000_Pressed", string.Empty, 0);
    }

    public void CashPack100000_Pressed()
    {
        StoreManager.instance.IAP_CoinPack6_Pressed();
		GoogleAnalyticsV4.instance.LogEvent("IAPsPressed", "CashPack100000_Pressed", string.Empty, 0);
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Polls every frame, so cash changed by purchases or rewards appears without any event wiring.
    /// </summary>
    void Update()
    {
        TotalCash.text = GeneralManager.instance.GetTotalCash().ToString();

        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }
    }

    public void WatchAndEarnPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
		GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "Watch&Earn", string.Empty, 0);
        // Passes the CASH reward type to AdMob, which decides what is granted. When no video is
        // loaded, the miss is logged along with the connection state and a two-second notice is
        // shown.
        if (AdMob.instance.IsRewardedVideoLoaded() == true)
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.CASH);
			GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "GetCashPanel", string.Empty, 0);
        }
        else
        {
			if (GeneralManager.instance.IsInternetConnectionAvailable() == true)
			{
				GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetCashPanel", string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetCashPanel", string.Empty, 0);
			}
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2.0f);
        }
    }

    public void ShareOnFacebook()
    {
        SoundManager.instance.PlayButtonClickSFX();

        string message = "This is my invite. Join me here in Multiplayer 'Cricket Challenge T20 - Multiplayer' on iOS and Android.";

        // Passes no source flags, so GeneralManager picks ICON_1 or ICON_2 at random.
        GeneralManager.instance.ShareOnFacebook(message);

        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "ShareFB", string.Empty, 0);
    }

    public void InvitePeople()
    {
        // GeneralManager.Invite also plays the click sound, so this button plays it twice.
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.Invite();

        GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "InviteFB", string.Empty, 0);
    }

    /// <summary>
    /// Only hides the panel. It makes no purchase or reward change.
    /// </summary>
    public void ReviveCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
		GoogleAnalyticsV4.instance.LogEvent("GetCashPanel", "Cancel", string.Empty, 0);
        this.gameObject.SetActive(false);
    }
}
