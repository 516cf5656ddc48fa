/*
 * Declares the ad size values, the delegate signatures for ad-view, interstitial and native ad
 * callbacks, and an interface for adding a test device and setting a URL prefix.
 */
using UnityEngine;
namespace AudienceNetwork
{
	public enum AdSize
	{
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}
	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);
	/// <summary>
	/// The internal delegate variants also take an int uniqueId, which the public ones lack, and
	/// each error variant adds a string error message.
	/// </summary>
	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);
		void setUrlPrefix(string urlPrefix);
	}
	public delegate void FBInterstitialAdBridgeCallback();
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);
	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);
	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
	public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
