/*
 * Wraps the GoogleMobileAd plugin behind a lazily created singleton that persists across scenes.
 * Init sets the unit IDs, hooks the interstitial callbacks and starts the first load, but only
 * once the current time has reached showDate and the network is reachable. A bottom-centred banner
 * is created on the first level load after the manager exists, and static helpers show it, hide it
 * or measure its height. ShowInterstitial plays a loaded interstitial, otherwise falls back to
 * ZyManager's full-screen popup, and requests another load whenever the network is reachable.
 */
using UnityEngine;

public class ADManger : MonoBehaviour {
	
	#region id
	
	static string androidBanner = "YOUR_ANDROID_BANNER_UNIT_ID";
	static string androidInterstitial = "YOUR_ANDROID_INTERSTITIAL_UNIT_ID";
	
	static string iosBanner = "YOUR_IOS_BANNER_UNIT_ID";
	static string iosInterstitial = "YOUR_IOS_INTERSTITIAL_UNIT_ID";
	
	static string unityAdsAndroidID = "YOUR_UNITY_ADS_ANDROID_ID";
	static string unityAdsIosID = "YOUR_UNITY_ADS_IOS_ID";
	
	static System.DateTime showDate = new System.DateTime(2014, 8, 18);
	/// <summary>
	/// Counts ZyManager fallbacks shown. It is static and never reset here, so the fallback appears
	/// at most three times per process.
	/// </summary>
	static int cpShowCount = 0;
	
	#endregion
	
	bool IsInterstisialsAdReady = false;
	
	GoogleMobileAdBanner banner1;

	/// <summary>
	/// Banner height rescaled to a 1920-pixel-tall reference screen, or 0 when there is no banner
	/// or it is hidden. For example, a 100-pixel banner on a 960-pixel screen gives 200.
	/// Multiplying before dividing keeps integer precision.
	/// </summary>
	public static int ADHight{
		get{
			if(inter.banner1 == null){
				return 0;
			}

			if(!inter.banner1.IsOnScreen){
				return 0;
			}

			return inter.banner1.height * 1920 / Screen.height;
		}
	}
	
	public static string getAdmobBannerId{
		get{
			return androidBanner;
		}
	}
	
	/// <summary>
	/// Reading this creates the manager GameObject if needed, so the static Show, Hide and ADHight
	/// calls also create it.
	/// </summary>
	public static ADManger inter{
		get{
			if(_inter == null){
				GameObject temp = new GameObject();
				temp.AddComponent<ADManger>();
				DontDestroyOnLoad(temp);
				
				_inter = temp.GetComponent<ADManger>();
			}
			return _inter;
		}
	}
	
	static ADManger _inter;
	
	public void Init(){
		if(!isShowDate){
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable){
			Debug.Log("Not Reachable");
		}
		else{
			Debug.Log("InitAD");
			
			GoogleMobileAd.Init();
			GoogleMobileAd.SetBannersUnitID(androidBanner,iosBanner,string.Empty);
			GoogleMobileAd.SetInterstisialsUnitID(androidInterstitial,iosInterstitial,string.Empty);
			GoogleMobileAd.AddTestDevice("YOUR_TEST_DEVICE_ID");
			
			GoogleMobileAd.controller.OnInterstitialLoaded 	+= OnInterstisialsLoaded;
			GoogleMobileAd.controller.OnInterstitialOpened 	+= OnInterstisialsOpen;
			GoogleMobileAd.controller.OnInterstitialClosed 	+= OnInterstitialClosed;
			
			GoogleMobileAd.LoadInterstitialAd();
			
			string unityAdsID = unityAdsIosID;//ios
			if(Application.platform == RuntimePlatform.Android){
				unityAdsID = unityAdsAndroidID;
			}

		}
	}
	
	void OnLevelWasLoaded(){
		
		// The manager survives scene loads, so one banner is created and then kept for the rest of
		// the run.
		if(banner1 == null ){
			banner1 = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
		}
	}
	
	public static void ShowInterstitial(){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			Debug.Log("Not Reachable");
		}
		else{
			if(GoogleMobileAd.IsInterstitialReady){
				GoogleMobileAd.ShowInterstitialAd();
			}
			else if(ZyManager.isPopWindowDataLoaded() && cpShowCount < 3){
					ZyManager.showFullCp();
					cpShowCount ++;
			}
			// Runs whether or not anything was shown, so a later call has a chance of finding an
			// interstitial ready.
			GoogleMobileAd.LoadInterstitialAd();
		}
	}
	
	
	public static void Hide(){
		if(inter.banner1 != null){
			inter.banner1.Hide();
		}
	}
	
	public static void Show(){		
		if(inter.banner1 != null){
			inter.banner1.Show();	
		}
	}

	#region ad call back
	
	void OnInterstisialsLoaded(){
		IsInterstisialsAdReady = true;
	}
	
	void OnInterstisialsOpen(){
		IsInterstisialsAdReady = false;
	}
	
	void OnInterstitialClosed(){
		GoogleMobileAd.LoadInterstitialAd();
	}
	
	#endregion 
	
	public static bool isShowDate{
		get {
			System.DateTime time = System.DateTime.Now;
			// Compare returns zero or less when showDate is at or before now.
			if(System.DateTime.Compare(showDate, time) <= 0){
				Debug.Log("Is Show AD Date.");
				return true;
			}
			return false;
		}
	}
	
}
