/*
 * A serializable snapshot of a transform's world position, world Euler angles and local scale,
 * captured from a Unity Transform or copied from another snapshot.
 */
using UnityEngine;

[System.Serializable]
public class Run_Transform{
	public Vector3	position = Vector3.zero;
	public Vector3	eulerAngles = Vector3.zero;
	public Vector3	localScale = Vector3.one;
	
	public Run_Transform(){
	}
	
	public Run_Transform(Transform unityTransform){
		position 	= unityTransform.position;
		eulerAngles = unityTransform.eulerAngles;
		localScale	= unityTransform.localScale;
	}
	
	/// <summary>
	/// Vector3 is a struct, so the copy shares no state with the source.
	/// </summary>
	public Run_Transform(Run_Transform runTransform){
		position 	= runTransform.position;
		eulerAngles = runTransform.eulerAngles;
		localScale	= runTransform.localScale;
	}
}
