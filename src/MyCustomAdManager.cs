using UnityEngine;

/// <summary>
/// The game's own full-screen ad: the image named in the remote XML, shown when no interstitial is
/// loaded; a press opens the ad's link.
/// </summary>
public class MyCustomAdManager : MonoBehaviour {

	public static MyCustomAdManager instance = null;

	void Awake () {
		instance = this;
	}

	public bool IsMyAdReady () {
		return GeneralManager.instance.myAdDownloadedImage != null;
	}

	public void ShowMyAd () {
		if (!IsMyAdReady ()) {
			return;
		}
		Texture2D image = GeneralManager.instance.myAdDownloadedImage;
		MainMenu.instance.myAdViewImage.sprite = Sprite.Create (image, new Rect (0, 0, image.width, image.height), Vector2.zero);
		MainMenu.instance.myAdViewImage.enabled = true;
		GoogleAnalyticsV4.instance.LogEvent ("MyCustomAd", "Shown", string.Empty, 0);
	}

	public void MyAdPressed () {
		if (PlayerPrefs.HasKey ("MyAdNavigateLink")) {
			Application.OpenURL (PlayerPrefs.GetString ("MyAdNavigateLink"));
			GoogleAnalyticsV4.instance.LogEvent ("MyCustomAd", "Pressed", string.Empty, 0);
		}
		MyAdCancelled ();
	}

	public void MyAdCancelled () {
		MainMenu.instance.myAdViewImage.enabled = false;
	}
}
