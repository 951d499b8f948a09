/*
 * A collectible prop. Magnet props drift toward the player, and a pickup plays a sound that climbs
 * through getAudio for rapid pickups of the same type. A persisted upgrade level from 0 to 4 sets
 * the upgrade price.
 */
using UnityEngine;

public class Run_Props : Run_GameObject{
	
	
	
	public Run_PropsType	propsType;
	
	public AudioClip[]		getAudio;
	
	public float			effectTime = 5.0f;
	
	public Sprite			propsIcon;
	public string			propsName;
	
	int					_propsLevel;
	
	public int propsLevel{
		get{
			return _propsLevel;
		}
	}
	
	public bool isMaxLevel{
		get{
			if(_propsLevel>= 4){
				return true;
			}
			return false;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		switch(propsType){
		case Run_PropsType.Magnet:
			if(Run_GameManger.instance.getPlayer.isMagnet){
				// A positive length means the prop is ahead of the player. Props within 10 units
				// are pulled by 10 × deltaTime of the gap each frame, about a sixth of it at 60
				// fps.
				float length = transform.position.z - Run_GameManger.instance.getPlayer.transform.position.z ;
		
				if(length < 10 && length >= 0){
					transform.position += ( Run_GameManger.instance.getPlayer.transform.position - transform.position ) * 10.0f * Time.deltaTime ;
				}
			}
			break;
		}
	}
	
	public void IsGet(){
		gameObject.SetActive(false);
		
		if(getAudio.Length > 0){
			if(propsType != getInfo.propsType){
				getInfo.getNumber = 0;
			}
			// The clip is chosen from the count before this pickup's time gap is checked, and the
			// index is clamped to the last clip.
			int index = getInfo.getNumber;
			index = index >= getAudio.Length ? getAudio.Length -1 : index;
			
			AudionManger.inter.Play(getAudio[index]);
			
			if(getInfo.getNumber == 0){
				getInfo.getNumber ++;
			}
			else{
				if(Time.time - getInfo.getTime < 0.5f){
					getInfo.getNumber ++;
				}
				else{
					getInfo.getNumber = 0;
				}
			}
			getInfo.getTime = Time.time;
			getInfo.propsType = propsType;
		}
	}
	
	/// <summary>
	/// Shared by all props, so the combo count spans every pickup of the same type.
	/// </summary>
	public static PropsGetInfo getInfo = new PropsGetInfo();
	public class PropsGetInfo{
		public Run_PropsType	propsType;
		public float			getTime;
		public int				getNumber;
	}
	
	#region 
	
	public string LevelUpPriceString(){
		return isMaxLevel ? "Max" : LevelUpPrice().ToString() ;
	}
	
	public int LevelUpPrice(){
		// For example, level 0 costs 2000 and level 3 costs 6500; at level 4 the price is 0.
		return isMaxLevel ? 0 : 2000 + _propsLevel * 1500 ;
	}
	
	public void LevelUp(){
		if(!isMaxLevel){
			_propsLevel ++ ;
			
			Save();
		}
	}
	
	public void Load(){
		// Keyed by GameObject name, so props with the same name share a level. A missing key reads
		// as 0.
		_propsLevel = PlayerPrefs.GetInt(gameObject.name+"Level");
	}
	
	public void Save(){
		PlayerPrefs.SetInt(gameObject.name+"Level", _propsLevel);
	}
	
	#endregion 
}
