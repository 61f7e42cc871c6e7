/*
 * Wraps the Together.TGSDK ad SDK in static methods that Lua scripts can call. PreloadAd registers
 * the SDK's event callbacks and starts preloading. ShowAd stores the game's reward handler in the
 * shared rewardAdsComplete field and then shows the ad. When the SDK reports a reward success or
 * failure, OnRewardAdsComplete passes the result to that handler and clears it. PreloadAd has to
 * run before ShowAd, or the reward result never reaches the game.
 */
using UnityEngine;
using System;
using SLua;

[CustomLuaClass]
public class TGSDKTools : MonoBehaviour
{
    /// <summary>
    /// Holds one pending reward handler. A second ShowAd that runs before the first ad's reward
    /// event replaces the earlier handler, and the earlier one never runs.
    /// </summary>
    static System.Action<bool> rewardAdsComplete;

	void Awake()
	{
		// Keeps this component alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	void Initialize()
	{
        Together.TGSDK.SetDebugModel(true);
        Together.TGSDK.SDKInitFinishedCallback = (msg) =>
        {
            Debug.Log("TGSDK Initialize finished : " + msg);
        };

        Together.TGSDK.Initialize();
        // Preloading is requested right after initialization, so the reward callbacks are wired
        // before any ad can be shown.
        PreloadAd();
	}

	static void OnRewardAdsComplete(bool success)
	{
		if(rewardAdsComplete!=null)
		{
			rewardAdsComplete(success);
		}
		// Clearing the field after each call means a handler runs at most once. A later reward
		// event with no new ShowAd in between does nothing.
		rewardAdsComplete = null;
	}

	public static void PreloadAd()
	{
        Debug.Log("TGSDK Preload");
        Together.TGSDK.PreloadAdSuccessCallback = (msg) =>
        {
            Debug.Log("PreloadAdSuccessCallback : " + msg);
        };

        Together.TGSDK.PreloadAdFailedCallback = (msg) =>
        {
            Debug.Log("PreloadAdFailedCallback : " + msg);
        };

        Together.TGSDK.CPAdLoadedCallback = (msg) =>
        {
            Debug.Log("CPAdLoadedCallback : " + msg);
        };

        Together.TGSDK.VideoAdLoadedCallback = (msg) =>
        {
            Debug.Log("VideoAdLoadedCallback : " + msg);
        };

        Together.TGSDK.AdShowSuccessCallback = (msg) =>
        {
            Debug.Log("AdShowSuccessCallback : " + msg);
        };

        Together.TGSDK.AdShowFailedCallback = (msg) =>
        {
            Debug.Log("AdShowFailedCallback : " + msg);
        };

        Together.TGSDK.AdCompleteCallback = (msg) =>
        {
            Debug.Log("AdCompleteCallback : " + msg);
        };

        Together.TGSDK.AdCloseCallback = (msg) =>
        {
            Debug.Log("AdCloseCallback : " + msg);
        };

        Together.TGSDK.AdClickCallback = (msg) =>
        {
            Debug.Log("AdClickCallback : " + msg);
        };

        // Only the reward success and failure callbacks reach the game; every other callback here
        // only logs.
        Together.TGSDK.AdRewardSuccessCallback = (msg) =>
        {
            Debug.Log("AdRewardSuccessCallback : " + msg);
            OnRewardAdsComplete(true);
        };

        Together.TGSDK.AdRewardFailedCallback = (msg) =>
        {
            Debug.Log("AdRewardFailedCallback : " + msg);
            OnRewardAdsComplete(false);
        };

        Together.TGSDK.PreloadAd();
	}

	public static void Init(string appid){
		Together.TGSDK.Initialize(appid);
	}

	public static void Init(){
		Together.TGSDK.Initialize ();
	}

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="sceneID">广告位ID</param>
    /// <param name="adsComplete">奖励回调，奖励成功参数为 true，失败参数为 false</param>
	public static bool ShowAd(string sceneID, System.Action<bool> adsComplete)
	{
        bool check = CheckAdSceneIdReady(sceneID);
        if (check)
        {
            // The handler is stored before the ad is shown so the reward callback can find it.
            rewardAdsComplete = adsComplete;
            string cpImagePath = Together.TGSDK.GetCPImagePath(sceneID);
            // When the SDK has a CP image for this scene, the CP view is shown and its close is
            // reported at once. The regular ad below is then shown as well.
            if (cpImagePath != null)
            {
                Debug.Log("cpImagePath : " + cpImagePath);
                Together.TGSDK.ShowCPView(sceneID);
                Together.TGSDK.ReportCPClose(sceneID);
            }

            Together.TGSDK.ShowAd(sceneID);
            return true;
        }
        else
        {
            if (!check)
            {
                Debug.LogWarning("ads is not ready to play:"+ sceneID);
            }
            return check;
        }
	}

    /// <summary>
    /// 检查某广告位是否可以有广告
    /// </summary>
    public static bool CheckAdSceneIdReady(string sceneID)
    {
        return Together.TGSDK.CouldShowAd(sceneID);
    }
}
