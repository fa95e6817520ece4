/*
 * Kept alive across scene loads, it forwards app pause, resume and quit to Umeng analytics
 * lifecycle calls.
 */
using UnityEngine;

public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			Umeng.Analytics.onPause();
		}
		else
		{
			Umeng.Analytics.onResume();
		}
	}
	void OnApplicationQuit()
	{
		Umeng.Analytics.onKillProcess();
	}
}
