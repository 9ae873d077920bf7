// Stand-in for the game's gateway to its ad network (ads are not rebuilt). Here no ad is ever served: isReady is
// always false and the Show calls only print. The interstitial timer counts the seconds since the last interstitial.
using UnityEngine;

public class AdmostController : Singleton<AdmostController>
{
	public enum RewardType { ExtraGem }

	public RewardType rewardType;
	public float interstitialTimer;

	void Update()
	{
		interstitialTimer += Time.deltaTime;
	}

	public bool isReady(bool rewarded)
	{
		return false;
	}

	public void ShowRewardedVideo()
	{
		Debug.Log("Ads: no rewarded video to show (" + rewardType + ")");
	}

	public void ShowInterstitial()
	{
		Debug.Log("Ads: no interstitial to show");
	}
}
