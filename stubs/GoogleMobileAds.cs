// Stand-in for the Google Mobile Ads plug-in's types that src/GoogleMobileAds names, empty: no job
// shows an ad, and nothing calls their members.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs { }

    public class CustomNativeEventArgs { }
}
