/*
 * Receives the Java ImpressionListener callback for a native ad through AndroidJavaProxy and
 * raises the ad's NativeAdWillLogImpression event on Unity's main thread.
 */
using UnityEngine;

namespace AudienceNetwork
{
  internal class NativeAdBridgeImpressionListenerProxy : AndroidJavaProxy
  {
    private NativeAd nativeAd;
    private AndroidJavaObject bridgedNativeAd;

    public NativeAdBridgeImpressionListenerProxy(NativeAd nativeAd, AndroidJavaObject bridgedNativeAd) : base("com.facebook.ads.ImpressionListener")
    {
      this.nativeAd = nativeAd;
      this.bridgedNativeAd = bridgedNativeAd;
    }

    /// <summary>
    /// Called from Java by name, so the method name must match the interface.
    /// </summary>
    private void onLoggingImpression(AndroidJavaObject ad)
    {
      // Unity callbacks must happen on main thread.
      // Why - http://stackoverflow.com/questions/8891951/unity-android-openurl-function-fails
      nativeAd.executeOnMainThread(() =>
      {
        // Skipped when no handler is subscribed.
        if (nativeAd.NativeAdWillLogImpression != null)
        {
          nativeAd.NativeAdWillLogImpression();
        }
      });
    }
  }
}
