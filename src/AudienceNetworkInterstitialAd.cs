using UnityEngine;

public class AudienceNetworkInterstitialAd : MonoBehaviour {

    public static AudienceNetworkInterstitialAd instance = null;

    private bool isLoaded = false;

    // Use this for initialization
    void Awake () {
        // The first instance persists across scene loads; a copy made by loading the scene again
        // is destroyed.
        if (instance && instance != this) {
            Destroy(gameObject);
            return;
        }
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
