// Stand-in of the Audience Network ad SDK's interstitial: no ad service is reached; a load always
// succeeds and a shown ad is only printed.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public class InterstitialAd : IDisposable
    {
        readonly string placementId;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
        }

        public bool LoadAd()
        {
            InterstitialAdDidLoad?.Invoke();
            return true;
        }

        public bool Show()
        {
            Console.WriteLine("ad shown: interstitial " + placementId);
            InterstitialAdWillLogImpression?.Invoke();
            return true;
        }

        public void Dispose()
        {
        }
    }
}
