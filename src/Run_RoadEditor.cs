using UnityEngine;

/// <summary>
/// Holds no state or logic, only empty Unity message methods.
/// </summary>
public class Run_RoadEditor : MonoBehaviour {

	// Use this for initialization
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
