using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that survives scene loads. Plays clips on AudioSources of its own object,
/// reusing one that has finished and adding one when all are playing.
/// </summary>
public class AudionManger : MonoBehaviour {
	
	#region inter
	
	static AudionManger _inter = null;
	
	public static AudionManger inter{
		get {
			if(_inter == null){
				GameObject temp = new GameObject();
				temp.name = "AudionManger";
				_inter = temp.AddComponent<AudionManger>();
				DontDestroyOnLoad(temp);
			}
			return _inter;
		}
	}
	
	#endregion
	
	List<AudioSource> sources = new List<AudioSource>();
	
	public void Play(AudioClip clip){
		Play(clip, false, false, 0f);
	}
	
	/// <summary>
	/// loop repeats the clip for good; single starts nothing while the same clip
	/// still plays; the clip starts after delay seconds.
	/// </summary>
	public void Play(AudioClip clip, bool loop, bool single, float delay){
		AudioSource source = null;
		for(int i = 0 ; i < sources.Count ; i++){
			if(single && sources[i].isPlaying && sources[i].clip == clip){
				return;
			}
			if(source == null && !sources[i].isPlaying){
				source = sources[i];
			}
		}
		
		if(source == null){
			source = gameObject.AddComponent<AudioSource>();
			sources.Add(source);
		}
		
		source.clip = clip;
		source.loop = loop;
		source.PlayDelayed(delay);
	}
}
