/*
 * Keeps its object alive across scene loads and reports app pause, resume and quit to Umeng
 * Analytics.
 */
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		DontDestroyOnLoad (gameObject.transform.gameObject);
	}

	void OnApplicationPause (bool isPause)
	{
		// Unity passes true when the app goes to the background and false when it returns.
		if (isPause) {
			Analytics.onPause ();
		} else {
			Analytics.onResume ();
		}
	}

	void OnApplicationQuit ()
	{
		Analytics.onKillProcess ();
	}
}
