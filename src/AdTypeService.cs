/*
 * Shows interstitial and rewarded ads, or answers the caller at once when ads are turned off in
 * the test service or the provider has none ready; otherwise it queues a workflow on the shared
 * WorkflowManager. A lazily created singleton keeps the time of the last ad request, which
 * AdCoolTimeComplete checks against a 60-second cooldown.
 */
using Zaldetro.Api;
using UnityEngine;

public class AdTypeService
{
	public enum AdType
	{
		ZaldetroAds
	}

	public enum RewardReaction
	{
		RewardReaction_Rewarded,
		RewardReaction_Finished
	}

	public delegate void call_RewardReaction(RewardReaction reaction);

	private static AdTypeService _instance;

	private AdType adType;

	private float AdViewTiem;

	public static AdTypeService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AdTypeService();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Any new instance replaces the singleton.
	/// </summary>
	public AdTypeService()
	{
		_instance = this;
	}

	public void InitAdType()
	{
		InitOnlyOneAdService();
	}

	private void InitOnlyOneAdService()
	{
		// adType is never assigned, so it keeps its default, ZaldetroAds.
		switch (adType)
		{
		case AdType.ZaldetroAds:
			ZaldetroAdService.Instance.InitZaldetroAd();
			break;
		}
	}

	public bool AdCoolTimeComplete()
	{
		// AdViewTiem starts at 0, so this is true once 60 real seconds have passed since startup;
		// after a request at 100s it stays false until past 160s.
		return AdViewTiem + 60f < Time.realtimeSinceStartup;
	}

	public void ShowInterstitialAd(DelegateFunc.call result_callback)
	{
		// The timestamp is set before any check, so even a skipped ad restarts the cooldown.
		AdViewTiem = Time.realtimeSinceStartup;
		if (!TestService.Instance.ISAdActive)
		{
			if (result_callback != null)
			{
				result_callback();
			}
		}
		else if (!ZaldetroAdvert.InterstitialIsReady())
		{
			if (result_callback != null)
			{
				result_callback();
			}
		}
		else
		{
			switch (adType)
			{
			case AdType.ZaldetroAds:
				Singleton<WorkflowManager>.Instance.Add(new EsiInterstitialAdWorkflow(result_callback), true);
				break;
			}
		}
	}

	public void ShowRewardedAd(call_RewardReaction result_callback, string placementKey)
	{
		AdViewTiem = Time.realtimeSinceStartup;
		if (!TestService.Instance.ISAdActive)
		{
			TestService.Instance.OpenRewardedPopup(result_callback);
		}
		else if (!ZaldetroAdvert.VideoIsReady())
		{
			if (result_callback != null)
			{
				// A missing video reports Finished, never Rewarded.
				result_callback(RewardReaction.RewardReaction_Finished);
			}
			if (GameManager.Instance != null)
			{
				GameManager.Instance.UI.ShowAdIsNotReady();
			}
		}
		else
		{
			switch (adType)
			{
			case AdType.ZaldetroAds:
				Singleton<WorkflowManager>.Instance.Add(new EsiRewardVideoWorkflow(result_callback, placementKey), true);
				break;
			}
		}
	}

	public string GetUnlockPlacementKey(ItemData data)
	{
		string placementKey = string.Empty;
		if (data != null)
		{
			// Exact type match, so a subclass of SkinData gets no key.
			if (data.GetType() == typeof(SkinData))
			{
				placementKey = "skin_unlock";
			}
			else if (data.GetType() == typeof(DanceData))
			{
				placementKey = "dance_unlock";
			}
			else if (data.GetType() == typeof(WeaponData))
			{
				placementKey = "weapon_unlock";
			}
		}
		// Empty for null or any other type.
		return placementKey;
	}
}
