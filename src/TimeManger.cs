/*
 * A lazily created singleton that persists across scenes and stores wall-clock times in
 * PlayerPrefs. It derives a new-day flag from the last close time and reports elapsed seconds
 * since the last energy grant. Load runs on enable and focus, and Save runs on pause, quit,
 * disable and destroy. Update counts whole seconds of run time and records the duration of the
 * last frame.
 */
using UnityEngine;
using System;

public class TimeManger : MonoBehaviour {
	
	#region inter
	
	static TimeManger _inter = null;
	
	public static TimeManger inter{
		get {
			if(_inter == null){
				GameObject temp = new GameObject();
				_inter = temp.AddComponent<TimeManger>();
				DontDestroyOnLoad(temp);
			}
			return _inter;
		}
	}
	
	#endregion
	
	static DateTime 	startAppTime;
	static DateTime 	lastCloseAppTime;
	
	static DateTime 	lastGetEnergyTime;
	public int getLastEnergyTimeSpace{
		get{
			// Whole seconds since the last energy grant, truncated toward zero.
			return (int)(DateTime.Now - lastGetEnergyTime).TotalSeconds;
		}
	}
	
	static int			curRunAppTime;
	float	time;
	float   fpsTimeNote;
	float	_fpsTime;
	public float getFpsTime{
		get{
			return _fpsTime;
		}
	}
	
	static bool _isNewDay = false;
	public static bool isNewDay{
		get{
			return _isNewDay;
		}
	}
	
	public void Init(){
		PlayerPrefs.DeleteKey("LastCloseAppTime");
		
		time = 0;
		curRunAppTime = 0;
	
		startAppTime = DateTime.Now;
		
		Load();
	}
	
	void Load(){
		string timeString = PlayerPrefs.GetString("LastCloseAppTime");
		if(string.IsNullOrEmpty(timeString)){
			// A time-only string parses as that time today, so a missing value reads as now.
			timeString = DateTime.Now.ToLongTimeString();
		}
		lastCloseAppTime = DateTime.Parse(timeString);
		
		if(lastCloseAppTime.Date < DateTime.Now.Date){
			// Only ever set to true here; nothing shown resets it.
			_isNewDay = true;
		}
		
		
		string getEnergyTimeString = PlayerPrefs.GetString("LastGetEnergyTime");
		if(string.IsNullOrEmpty(getEnergyTimeString)){
			getEnergyTimeString = DateTime.Now.ToLongTimeString();
			
			// Stores the current time so the refill clock starts now.
			SaveGetEnergyTime();
		}
		lastGetEnergyTime = DateTime.Parse(getEnergyTimeString);
	}
	
	void Save(){
		PlayerPrefs.SetString("LastCloseAppTime",DateTime.Now.ToString());
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Ticks once per elapsed second, resetting the reference to the current frame time.
		if(Time.time - time >= 1){
			time = Time.time;
			curRunAppTime ++;
		}
		
		// Time between this frame and the previous one.
		_fpsTime = Time.time - fpsTimeNote;
		fpsTimeNote = Time.time;
	}
	
	#region app light application states
	
	void OnApplicationFocus(){
		Load();
	}

	void OnApplicationPause(){
		Save();
	}

	void OnApplicationQuit(){
		Save();
	}
	
	void OnEnable(){
		Load();
	}
	
	void OnDisable(){
		Save();
	}
	
	void OnDestroy(){
		Save();	
	}
	
	#endregion 
	
	/// <summary>
	/// Static, so energy code can restart the refill clock without the instance. keepSeconds
	/// back-dates the restart by the seconds already counted towards the next point.
	/// </summary>
	public static void SaveGetEnergyTime(int keepSeconds = 0){
		// For example, keepSeconds 30 makes getLastEnergyTimeSpace read 30 straight away.
		lastGetEnergyTime = DateTime.Now.AddSeconds(-keepSeconds);
		PlayerPrefs.SetString("LastGetEnergyTime", lastGetEnergyTime.ToString());
	}
}
