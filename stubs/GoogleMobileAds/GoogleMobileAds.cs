// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api); the ad service is not rebuilt: a banner prints
// when it shows and when it goes.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly AdSize size;
        private readonly AdPosition position;
        private bool shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.size = size;
            this.position = position;
        }

        /// <summary>
        /// Shows the banner at once and ignores the request, unlike the plug-in, which first loads
        /// the ad from the network.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            shown = true;
            UnityEngine.Host.Print("[ad] banner " + size + " at " + position + " shown");
        }

        public void Destroy()
        {
            if (shown)
            {
                shown = false;
                UnityEngine.Host.Print("[ad] banner " + size + " hidden");
            }
        }
    }
}
