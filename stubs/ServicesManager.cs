// Stand-in for ServicesManager, the Admob and Unity Ads wrapper, which can't be had here: each call
// prints its name and shows nothing.
using UnityEngine;

public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void InitializeAdmob() => Debug.Log("ads: InitializeAdmob");
    public void InitializeUnityAds() => Debug.Log("ads: InitializeUnityAds");
    public void ShowBannerAdmob() => Debug.Log("ads: ShowBannerAdmob");
    public void ShowBannerUnityAds() => Debug.Log("ads: ShowBannerUnityAds");
    public void ShowInterstitialAdmob() => Debug.Log("ads: ShowInterstitialAdmob");
    public void ShowInterstitialUnityAds() => Debug.Log("ads: ShowInterstitialUnityAds");
}
