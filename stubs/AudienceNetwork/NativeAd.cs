// Stand-in of the Audience Network ad SDK's native ad: only what its Android bridge proxy calls.
using System;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public class NativeAd
    {
        public FBNativeAdBridgeCallback NativeAdWillLogImpression;

        public void executeOnMainThread(Action action)
        {
            action();
        }
    }
}
