using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial ads. GameManager reaches it through the static "ad" set in Awake.
/// </summary>
public class Ads : MonoBehaviour
{
    public static Ads ad;

    void Awake()
    {
        ad = this;
    }
    public void ShowInterstitialAds()
    {
        Advertisement.Show("video");
    }
}
