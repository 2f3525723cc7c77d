using UnityEngine;

/// <summary>
/// Static wrapper over the Android video-ad component; every call goes through
/// NORDEVEXAndroidManager.Instance, so that instance must exist first.
/// </summary>
public static class AdvertiseManager
{
	private static VideoAdsManager.VIDEO_END_DELEGATE videoEndDelegate;

	public static void VideoShowReady(VideoAdsManager.UPDATEMASK_DELEGATE readyDelegate)
	{
		NORDEVEXAndroidManager.Instance.VideoAds.UpdateVideoAdReadyMask(readyDelegate);
	}

	public static void VideoShow()
	{
		NORDEVEXAndroidManager.Instance.VideoAds.ShowVideoAds();
	}

	public static void SettingVideoEndDelegate(VideoAdsManager.VIDEO_END_DELEGATE endDelegate)
	{
		videoEndDelegate = endDelegate;
		NORDEVEXAndroidManager.Instance.VideoAds.SetVideoEndDelegate(endDelegate);
	}
}
