using UnityEngine;

public class AudienceNetworkInterstitialAd : MonoBehaviour {

    public static AudienceNetworkInterstitialAd instance = null;

    private bool isLoaded = false;

    // Use this for initialization
    void Awake () {
        // The last instance to wake replaces the static reference, and it persists across scene
        // loads.
        instance = this;
        DontDestroyOnLoad(this);
        LoadInterstitial();
	}

    public void LoadInterstitial()
    {
    }

    public void CacheInterstitial()
    {
        // Requests a load only when none is reported loaded.
        if (!isLoaded)
        {
            LoadInterstitial();
        }
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    void OnDestroy()
    {
        Debug.Log("InterstitialAdTest was destroyed!");
    }
}
