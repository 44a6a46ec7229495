// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): the game only names these
// types (fields and a handler parameter in AdsManager) and never creates or calls them.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd { }

    public class InterstitialAd { }

    public class Reward : EventArgs { }
}
