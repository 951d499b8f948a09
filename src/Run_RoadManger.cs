/*
 * Keeps two serialized lists of roads, the start candidates and the general pool, with guarded
 * add, remove, lookup and swap helpers. The add methods ignore null and duplicates, while AddRange
 * appends the given list without those checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Run_RoadManger : MonoBehaviour {
	
	[SerializeField]
	List<Run_Road>	startRoads = new List<Run_Road>();
	
	[SerializeField]
	List<Run_Road>  roads 	= new List<Run_Road>();
	
	public int startRoadsCount{
		get{
			return startRoads.Count;
		}
	}
	
	public int roadsCount{
		get{
			return roads.Count;
		}
	}
	
	#region start road func
	
	public void AddStartRoad(Run_Road addRoad){
		if(addRoad == null){
			return;
		}
		
		if(!startRoads.Contains(addRoad)){
			startRoads.Add(addRoad);
		}
	}
	
	public void RemoveStartRoad(Run_Road removeRoad){
		if(startRoads.Contains(removeRoad)){
			startRoads.Remove(removeRoad);
		}
	}
	
	public void RemoveStartRoadAt(int index){
		if(index < startRoads.Count){
			startRoads.RemoveAt(index);
		}
	}
	
	#endregion
	
	#region road func
	
	public void AddRoad(Run_Road addRoad){
		if(addRoad == null){
			return;
		}
		
		if(!roads.Contains(addRoad)){
			roads.Add(addRoad);
		}
	}
	
	public void RemoveRoad(Run_Road removeRoad){
		if(roads.Contains(removeRoad)){
			roads.Remove(removeRoad);
		}
	}
	
	public void RemoveRoadAt(int index){
		if(index < roads.Count){
			roads.RemoveAt(index);
		}
	}
	
	#endregion
	
	#region get func
	
	/// <summary>
	/// Indices at or past the end return null instead of throwing.
	/// </summary>
	public Run_Road GetStartRoad(int index){
		if(index < startRoadsCount){
			return startRoads[index];
		}
		return null;
	}
	
	public Run_Road GetRoad(int index){
		if(index < roadsCount){
			return roads[index];
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when no start roads are registered.
	/// </summary>
	public Run_Road GetRandomStartRoad(){
		if(startRoads.Count >0){
			return startRoads[Random.Range(0,startRoads.Count)];
		}
		return null;
	}
	
	#endregion
	
	public void ClearAllRoad(){
		roads.Clear();
	}
	
	public void AddRange(List<Run_Road> addRoadsList){
		roads.AddRange(addRoadsList);
	}
	
	public bool SwtichRoads(int index01 , int index02){
		// Both indices must lie in 0..roadsCount-1; otherwise nothing changes and false is
		// returned.
		if(index01 < 0 || index01 >= roadsCount || index02 < 0 || index02 >= roadsCount){
			return false;
		}
		
		// Held aside so the first slot's road isn't lost when it is overwritten.
		Run_Road roadBackup = GetRoad(index01);
		
		roads[index01] = GetRoad(index02);
		roads[index02] = roadBackup;
		
		return true;
	}
}
