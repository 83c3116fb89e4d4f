using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// One banner at a time: a new request replaces the one showing.
/// </summary>
public class GoogleMobileAdsScript : MonoBehaviour
{
    public string adUnitId = "banner-unit";

    private BannerView bannerView;

    public void RequestBanner(AdSize size, bool top)
    {
        HideAd();
        bannerView = new BannerView(adUnitId, size, top ? AdPosition.Top : AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void HideAd()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }
}
