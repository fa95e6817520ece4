/*
 * Wraps platform services behind one lazily created instance. Init looks up the Android main
 * activity, initializes PlatformSDKManager, and starts UMengManager only when the activity's
 * default data enables it; errors there are logged, not thrown. SDK calls forward to the SDK
 * manager, and LogEvent methods fan one game event out to several analytics helpers. The remaining
 * methods call named Java methods on the activity and fall back to defaults when it is missing,
 * which is always the case off Android.
 */
using System;
using GardeTix;
using UnityEngine;

namespace GameMain.Runtime;

public class PlatformManager
{
	PlatformSDKManager mSdkMgr;
	UMengManager mUMengMgr;
	/// <summary>
	/// Created on the first GetInstance call; the lock with a second null check keeps concurrent
	/// first calls from building two instances.
	/// </summary>
	private static PlatformManager _instance = null;
	static object PlatformManager_Lock = new object();
	/// <summary>
	/// Stays null off Android or when the Java lookup fails, and every Java bridge method checks it
	/// first.
	/// </summary>
	AndroidJavaObject mActivity = null;

	public PlatformManager()
	{

	}

	public static PlatformManager GetInstance()
	{
		if (null == _instance)
		{
			lock (PlatformManager_Lock)
			{
				if (null == _instance) _instance = new PlatformManager();
			}
		}
		return _instance;
	}

	void InitActivity()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				// Loads the activity class named in PlatformDefine and calls its static accessor;
				// any Java exception is caught and logged, leaving mActivity null.
				AndroidJavaClass _baseJavaClass = new AndroidJavaClass(PlatformDefine.BASEACTIVITY);
				if (_baseJavaClass != null)
				{
					mActivity = _baseJavaClass.CallStatic<AndroidJavaObject>(PlatformDefine.BASEACTIVITYINSTANCE);
					if (mActivity != null)
					{
						GameEntry.Logger.Info("get mActivity success!");
					}
					else
					{
						GameEntry.Logger.Error("mActivity is null!");
					}
				}
				else
				{
					GameEntry.Logger.Error("_baseJavaClass is null!");
				}
			}
			catch (Exception e)
			{
				GameEntry.Logger.Error("PlatformManager 获取主activity error:" + e.Message);
			}
		}
	}

	public void Init()
	{
		try
		{
			// Running this first lets the UMeng flag lookup below use the activity instead of
			// retrying the lookup.
			InitActivity();
			//初始化SDK
			mSdkMgr = PlatformSDKManager.GetInstance();
			if (mSdkMgr != null)
			{
				mSdkMgr.Init();
			}

			//根据是否允许使用UMeng启用UMeng

			bool enableUMeng = GetDefaultDataBool(PlatformDefine.CUSTOM_ENABLE_UMENG);
			GameEntry.Logger.Info("是否允许使用UMeng:" + enableUMeng);

			// Off Android the flag defaults to false, so mUMengMgr stays null and all UMeng
			// forwarding does nothing.
			if (enableUMeng)
			{
				//初始化UMeng
				mUMengMgr = UMengManager.GetInstance();
				if (mUMengMgr != null)
				{
					mUMengMgr.Init();
				}
			}
		}
		catch (Exception e)
		{
			// An exception thrown after mSdkMgr is set leaves it usable while UMeng may stay
			// uninitialized.
			GameEntry.Logger.Error("初始化SDK相关错误：" + e.Message);
		}
	}

	public PlatformSDK GetSDK()
	{
		// Returns null before Init, so callers must check the result.
		if (mSdkMgr == null)
		{
			return null;
		}
		return mSdkMgr.mPlatform;
	}

	public EPlatformChannel GetCurrentChannl()
	{
		// Returns NONE both before Init and when the SDK manager has no platform selected.
		if (mSdkMgr == null)
		{
			return EPlatformChannel.NONE;
		}
		if (mSdkMgr.mPlatform == null)
		{
			return EPlatformChannel.NONE;
		}
		return mSdkMgr.mPlatform.m_platformChannel;
	}

	//SDK登录
	public void SDKLogin(SDKLoginInfoBase loginInfo, PlatformCallbackWithString callback)
	{
		// mSdkMgr is used here, and in the pay, logout and share calls, without a null check, so
		// Init must run first.
		if (loginInfo != null)
		{
			mSdkMgr.SDKLogin(callback, loginInfo);
		}
		else
		{
			mSdkMgr.SDKLogin(callback, null);
		}
	}

	//SDK支付
	public void SDKPay(SDKPayInfoBase payInfo, PlatformCallbackWithString callback)
	{
		if (payInfo != null)
		{
			mSdkMgr.SDKPay(callback, payInfo);
		}
		else
		{
			mSdkMgr.SDKPay(callback, null);
		}
	}

	//SDK登出
	public void SDKLogout(SDKLogoutInfoBase logoutInfo, PlatformCallbackWithString callback)
	{
		if (logoutInfo != null)
		{
			mSdkMgr.SDKLogout(callback, logoutInfo);
		}
		else
		{
			mSdkMgr.SDKLogout(callback, null);
		}
	}

	//SDK分享
	public void SDKShare(SDKShareInfoBase shareInfo, PlatformCallbackWithString callback)
	{
		if (shareInfo != null)
		{
			mSdkMgr.SDKShare(callback, shareInfo);
		}
		else
		{
			mSdkMgr.SDKShare(callback, null);
		}
	}

	/// <summary>
	/// 请求获取商品列表详细信息，IOS特有，Android版本可以不用管
	/// </summary>
	public void SDKQuerySkuDetails()
	{
		// Unlike login or pay, these three calls do nothing before Init.
		if (mSdkMgr != null)
		{
			mSdkMgr.SDKQuerySkuDetails();
		}
	}

	/// <summary>
	/// 动态消耗商品，IOS特有，Android版可以不用管
	/// </summary>
	public void SDKConsumeProduct(string parameter)
	{
		if (mSdkMgr != null)
		{
			mSdkMgr.SDKConsumeProduct(parameter);
		}
	}

	/// <summary>
	/// 恢复购买历史
	/// </summary>
	public void SDKRestorePurchase(PlatformCallbackWithString callback)
	{
		if (mSdkMgr != null)
		{
			mSdkMgr.SDKRestorePurchase(callback);
		}
	}

	public void LogEventLogin()
	{
		// Each LogEvent method calls its per-tracker helpers in a fixed order. The Firebase,
		// Adjust and AppsFlyer helpers have empty bodies, so only the UMeng forwarding has an
		// effect.
		FirebaseLogin();
		UMengLogin();
	}

	public void LogEventPay(string productID)
	{
		FirebasePay(productID);
		UMengPay(productID);
	}

	public void LogEventIapSuccess(float price, string currency, string orderId)
	{
		// Of the four helpers called, only UMengIapSuccess passes the price, currency and order ID
		// on to another object.
		AdjustIapSuccess(price, currency, orderId);
		AppsFlyerIapSuccess(price, currency, orderId);
		FirebaseIapSuccess(price, currency, orderId);
		UMengIapSuccess(price, currency, orderId);
	}

	public void LogEventAdPlayInterstitial()
	{
		FirebaseAdPlayInterstitial();
		UMengAdPlayInterstitial();
	}

	public void LogEventInterstitialShow(string adSense)
	{
		AdjustInterstitialShow();
		AppsFlyerInterstitialShow(adSense);
	}

	public void LogEventInterstitialTap(string adSense)
	{
		AdjustInterstitialTap();
		AppsFlyerInterstitialTap(adSense);
	}

	public void LogEventAdPlay(System.Object userData)
	{
		// userData is passed unchanged to both helpers.
		FirebaseAdPlay(userData);
		UMengAdPlay(userData);
	}

	public void LogEventAdClick(System.Object userData, string adSense = "default")
	{
		// adSense defaults to "default" and reaches only the AppsFlyer helper, while userData goes
		// to Firebase and UMeng.
		FirebaseAdClick(userData);
		AdjustVideoTap();
		AppsFlyerRewardVideoTap(adSense);
		UMengAdClick(userData);
	}

	public void LogEventAdCancel(System.Object userData)
	{
		FirebaseAdCancel(userData);
		UMengAdCancel(userData);
	}

	public void LogEventAdReward(System.Object userData, string adSense = "default")
	{
		FirebaseAdReward(userData);
		AdjustVideoShow();
		AppsFlyerRewardVideoShow(adSense);
		UMengAdReward(userData);
	}

	public void LogEventAdLoadFailed(System.Object userData)
	{
		FirebaseAdLoadFailed(userData);
		UMengAdLoadFailed(userData);
	}

	public void LogEventAdFrom(System.Object userData)
	{
		FirebaseAdFrom(userData);
		UMengAdFrom(userData);
	}

	public void LogEventAdFrom(int source)
	{
		// This int overload reaches only the Adjust helper, while the object overload goes to
		// Firebase and UMeng.
		AdjustAdFrom(source);
	}

	public void LogEventBannerShow()
	{
		AdjustBannerShow();
	}

	public void LogEventBannerTap()
	{
		AdjustBannerTap();
	}

	public void LogEventQueryFinishRole(string result)
	{
		FirebaseQueryFinishRole(result);
		UMengQueryFinishRole(result);
	}

	public void LogEventQueryUnFinishRole(string result)
	{
		FirebaseQueryUnFinishRole(result);
		UMengQueryUnFinishRole(result);
	}

	public void LogEventQueryAllSkill(string result)
	{
		FirebaseQueryAllSkill(result);
		UMengQueryAllSkill(result);
	}

	public void LogEventNewUser(int isNew)
	{
		FirebaseNewUser(isNew);
		AdjustNewUser(isNew);
		UMengNewUser(isNew);
	}

	void FirebaseLogin() { }

	private void FirebasePay(string productID) { }

	private void FirebaseIapSuccess(float price, string currency, string orderId) { }

	void FirebaseAdPlayInterstitial() { }

	void FirebaseAdPlay(System.Object userData) { }

	void FirebaseAdClick(System.Object userData) { }

	void FirebaseAdCancel(System.Object userData) { }

	void FirebaseAdReward(System.Object userData) { }

	void FirebaseAdLoadFailed(System.Object userData) { }

	private void FirebaseAdFrom(System.Object userData) { }

	void FirebaseNewUser(int isNew) { }

	private void FirebaseQueryFinishRole(string result) { }


	private void FirebaseQueryUnFinishRole(string result) { }

	//查看已装备技能
	private void FirebaseQueryAllSkill(string result) { }
	/// <summary>
	/// 尝试获取远程配置的值
	/// </summary>
	/// <param name="key">配置key</param>
	/// <param name="lvalue">返回存储的值</param>
	public bool TryGetRemoteConfigValueByLong(string key, out long lvalue)
	{
		// The method always returns true, and unknown keys also yield 1, so callers cannot tell a
		// missing key from an enabled one. For example, "chapingad_day1" gives 420, "showgift"
		// gives 1 only in debug mode, and any other unlisted key gives 1.
		switch (key)
		{
			case "chapingad_open":
				// Read from the activity's default data on every call, so off Android this yields
				// 0.
				bool chaping = GetInstance().GetDefaultDataBool(PlatformDefine.CUSTOM_ENABLE_CHUANSHANJIA_FULLSCREENAD);
				if (chaping)
					lvalue = 1;
				else
					lvalue = 0;
				return true;
			case "chapingad_day2":
				lvalue = 210;
				return true;
			case "chapingad_day1":
				lvalue = 420;
				return true;
			case "showgift":
				if (GetDebugModel()) lvalue = 1;
				else lvalue = 0;
				return true;
			case "jiliad_open":
				lvalue = 1;
				return true;
		}
		lvalue = 1;
		return true;
	}

	void AdjustBannerShow() { }


	void AdjustBannerTap() { }


	void AdjustInterstitialShow() { }

	void AdjustInterstitialTap() { }


	void AdjustVideoShow() { }


	void AdjustVideoTap() { }


	void AdjustIapSuccess(float price, string currency, string orderId) { }

	private void AdjustAdFrom(int source) { }

	void AdjustNewUser(int isNew) { }

	void AppsFlyerInterstitialShow(string adSense) { }

	void AppsFlyerInterstitialTap(string adSense) { }

	void AppsFlyerRewardVideoShow(string adSense) { }

	void AppsFlyerRewardVideoTap(string adSense) { }

	void AppsFlyerIapSuccess(float price, string currency, string orderId) { }

	private void UMengLogin()
	{
		// Each UMeng helper skips silently when UMeng was disabled or Init has not run.
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengLogin();
		}
	}

	private void UMengPay(string productID)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengPay(productID);
		}
	}

	private void UMengIapSuccess(float price, string currency, string orderId)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengIapSuccess(price, currency, orderId);
		}
	}

	private void UMengAdPlayInterstitial()
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdPlayInterstitial();
		}
	}

	private void UMengAdPlay(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdPlay(userData);
		}
	}

	private void UMengAdClick(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdClick(userData);
		}
	}

	private void UMengAdCancel(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdCancel(userData);
		}
	}

	private void UMengAdReward(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdReward(userData);
		}
	}

	private void UMengAdLoadFailed(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdLoadFailed(userData);
		}
	}

	private void UMengAdFrom(System.Object userData)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengAdFrom(userData);
		}
	}

	private void UMengNewUser(int isNew)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengNewUser(isNew);
		}
	}

	private void UMengQueryFinishRole(string result)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengQueryFinishRole(result);
		}
	}

	private void UMengQueryUnFinishRole(string result)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengQueryUnFinishRole(result);
		}
	}

	//查看已装备技能
	private void UMengQueryAllSkill(string result)
	{
		if (mUMengMgr != null)
		{
			mUMengMgr.UMengQueryAllSkill(result);
		}
	}


	//===================以下为Unity与Android交互方法======================
	/// <summary>
    /// 判断是否有网络连接
    /// </summary>
	public bool isNetworkAvailable()
	{
		// Unlike the default-data getters, this does not retry InitActivity, so it returns false
		// until Init or a getter has found the activity.
		if (mActivity != null)
		{
			return mActivity.Call<bool>("isNetworkAvailable");

		}

		return false;
	}

	/// <summary>
	/// 震动
	/// </summary>
	/// <param name="milliSeconds">震动时间持续时间，单位毫秒</param>
	/// <param name="amp">震动幅度，ios无效， 值域1~255， 可选，默认为255</param>
	public void VibrateOnce(int milliSeconds, int amp = 255)
	{
		// amp is passed to the Java method as given; the 1 to 255 range is not checked here.
		if (mActivity != null)
		{
			mActivity.Call("VibrateOnce", milliSeconds, amp);
		}
	}
	//获取当前语言
	public string GetLanguageString()
	{
		if (mActivity == null)
		{
			// The lazy retry lets this lookup work before Init, since InitActivity only needs
			// Application.platform.
			InitActivity();
		}
		if (mActivity != null)
		{
			return mActivity.Call<string>("GetLanguageString");

		}
		return string.Empty;
	}

	/// 设备是否有刘海屏
	public bool isNotchScreen()
	{
		// There is no lazy retry here either, so this returns false when the activity is missing.
		if (mActivity != null)
		{
			return mActivity.Call<bool>("isNotchScreen");
		}
		return false;
	}

	//获取配置的默认参数
	public string GetDefaultDataString(string dataName, string defaultValue = "")
	{
		if (mActivity == null)
		{
			InitActivity();
		}
		if (mActivity != null)
		{
			return mActivity.Call<string>("GetDefaultDataString", dataName, defaultValue);
		}
		// Without an activity the caller's default comes back unchanged; for example, off Android
		// GetDefaultDataInt(name, 3) returns 3.
		return defaultValue;
	}

	public int GetDefaultDataInt(string dataName, int defaultValue = 0)
	{
		if (mActivity == null)
		{
			InitActivity();
		}
		if (mActivity != null)
		{
			return mActivity.Call<int>("GetDefaultDataInt", dataName, defaultValue);
		}
		return defaultValue;
	}

	public bool GetDefaultDataBool(string dataName, bool defaultValue = false)
	{
		if (mActivity == null)
		{
			InitActivity();
		}
		if (mActivity != null)
		{
			return mActivity.Call<bool>("GetDefaultDataBool", dataName, defaultValue);
		}
		return defaultValue;
	}

	public bool GetDebugModel()
	{
		// Reads PlatformDefine.CUSTOM_DEBUG from default data, so this is false off Android.
		return GetDefaultDataBool(PlatformDefine.CUSTOM_DEBUG);
	}

	public void SetNotifaction(int type, int delayMs, string title, string subtext, string content)
	{
		if (mActivity != null)
		{
			// Both notification setters call the same Java method, and their only difference is
			// the trailing bool: false here and true in SetRepeatingNotifaction.
			mActivity.Call("SetNotifaction", type, delayMs, title, subtext, content, false);
		}
	}

	public void SetRepeatingNotifaction(int type, int delayMs, string title, string subtext, string content)
	{
		if (mActivity != null)
		{
			mActivity.Call("SetNotifaction", type, delayMs, title, subtext, content, true);
		}
	}

	public void ClearAllNotifaction()
	{
		if (mActivity != null)
		{
			// Like the notification setters, this does nothing when no activity was found.
			mActivity.Call("ClearAllNotifaction");
		}
	}
}
