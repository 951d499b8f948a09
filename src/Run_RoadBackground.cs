using UnityEngine;

public class Run_RoadBackground : Run_GameObject {
	
	/// <summary>
	/// Segment length along z; Run_Road.endPoints adds it to the road position.
	/// </summary>
	public float		length = 16.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
