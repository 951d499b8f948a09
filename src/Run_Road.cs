/*
 * A track segment that owns a background prefab, links to the roads that may follow it and holds
 * several groups of spawn-point data. Init instantiates the background as a child and spawns one
 * Run_GameObjectPoints child per entry of the group selected by showGroupID. Init(float) first
 * picks that group by nearest groupValue. endPoints marks where the segment ends along +z, and
 * Bridge moves a road so it starts there, chaining segments. Both spawn steps remove their
 * previous instances first, so repeated Init calls replace rather than stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class Run_Road : MonoBehaviour {
	
	#region road background
	
	[SerializeField]
	[HideInInspector]
	Run_RoadBackground	_roadBackground;
	
	[HideInInspector]
	public string		roadName;
	
	public Run_RoadBackground inSceneBackground;
	
	#endregion
	
	#region next roads
	
	[SerializeField]
	[HideInInspector]
	List<Run_Road>	nextRoads = new List<Run_Road>();
	
	public int nextRoadCount{
		get{
			return nextRoads.Count;
		}
	}
	
	#endregion
	
	#region points group
	
	bool isShow;
	
	int	_showGroupID;
	
	[SerializeField]
	[HideInInspector]
	List<Run_GameObjectPointsDataGroup> 	gameObjectPointsGroup = new List<Run_GameObjectPointsDataGroup>();
	
	[HideInInspector]
	public List<Run_GameObjectPoints>		showGameObjectPoints = new List<Run_GameObjectPoints>();
	
	public int showGroupID{
		get{
			return _showGroupID;
		}
		
		set{
			// Clamps into 0..count-1; for example, 5 with three groups becomes 2. With no groups
			// the first step yields -1 and the second raises it to 0.
			_showGroupID = value >= pointsGroupCount ? pointsGroupCount -1 : value;
			_showGroupID = _showGroupID < 0 ? 0 : _showGroupID;
		}
	}
	
	public int pointsGroupCount{
		get{
			return gameObjectPointsGroup.Count;
		}
	}
	
	public Run_GameObjectPointsDataGroup GetPointsDataGroup(int index){
		if(index < gameObjectPointsGroup.Count){
			return gameObjectPointsGroup[index];
		}
		return null;
	}
	
	public void AddPointsDataGroup(){
		gameObjectPointsGroup.Add(new Run_GameObjectPointsDataGroup());
	}
	
	public void RemovePointsDataGroup(Run_GameObjectPointsDataGroup removeGroup){
		if(gameObjectPointsGroup.Contains(removeGroup)){
			gameObjectPointsGroup.Remove(removeGroup);
		}
	}
	
	#endregion
	
	#region road background
	
	public Color roadColor = Color.white;
	
	public Run_RoadBackground roadBackground{
		get{
			return _roadBackground;
		}
		
		set{
			_roadBackground = value;
		}
	}
	
	public void Init(){
		ShowBackground();
		ShowItems();
	}
	
	/// <summary>
	/// Init the specified initGroupValue. The group value near with the initGroupValue would be show.
	/// </summary>
	/// <param name="initGroupValue">Init group value.</param>
	public void Init(float initGroupValue){
		
		// Maps each distinct groupValue to the indices of the groups carrying it.
		Dictionary<float,List<int>> groupValueGroups = new Dictionary<float, List<int>>();
		
		for(int i = 0 ;i<pointsGroupCount ; i++){
			Run_GameObjectPointsDataGroup group = GetPointsDataGroup(i);
			if(!groupValueGroups.ContainsKey(group.groupValue)){
				groupValueGroups.Add(group.groupValue,new List<int>());
			}
			groupValueGroups[group.groupValue].Add(i);
		}
		
		float lastValue = float.MaxValue;
		
		List<int> bestNearList = new List<int>();
		
		foreach(KeyValuePair<float,List<int>> kv in groupValueGroups){
			float nowValue = Mathf.Abs(kv.Key - initGroupValue);
			// The strict comparison keeps the first key met when two are equally near.
			if(nowValue < lastValue){
				lastValue = nowValue;
				bestNearList = kv.Value;
			}
		}
		
		if(bestNearList != null && bestNearList.Count > 0){
			// For example, values [1, 1, 3] with 2.4 give distances 1.4 and 0.6, so index 2 is
			// chosen. Values [1, 1] with 1.2 pick index 0 or 1 at random. With no groups,
			// showGroupID stays as it was.
			showGroupID = bestNearList[Random.Range(0,bestNearList.Count)];
		}
		
				
		Init();
	}
	
	/// <summary>
	/// Shows the background.
	/// </summary>
	public void ShowBackground(){
		if(roadBackground == null){
			return;
		}
		
		HideBackground();
		
		GameObject temp = Instantiate(roadBackground.gameObject) as GameObject;
		temp.transform.parent = transform;
		// Sets local position at the road origin and unit scale; world rotation is reset to zero.
		temp.transform.localPosition = Vector3.zero;
		temp.transform.localScale = Vector3.one;
		temp.transform.eulerAngles = Vector3.zero;
		inSceneBackground = temp.GetComponent<Run_RoadBackground>();
	}
	
	/// <summary>
	/// Hides the background.
	/// </summary>
	public void HideBackground(){
		if(inSceneBackground == null){
			return;
		}
		
		// Destroyed at once rather than at the end of the frame, so the new copy never coexists
		// with the old one.
		DestroyImmediate(inSceneBackground.gameObject);
	}
	
	#endregion

	#region road position
	
	/// <summary>
	/// Gets the start road.
	/// </summary>
	/// <value>The start road.</value>
	public Vector3 startPoints{
		get{
			return transform.position;
		}
	}
	
	public Vector3 endPoints{
		get{
			if(roadBackground != null){
				return transform.position + new Vector3(0,0,roadBackground.length);
			}
			// Without a background the segment counts as 16 units long, the same as
			// Run_RoadBackground's default length.
			return transform.position + new Vector3(0,0,16);
		}
	}
	
	#endregion
	
	#region next roads function
	
	public void AddNextRoad(Run_Road addRoad){
		if(addRoad == null){
			return;
		}
		
		if(!nextRoads.Contains(addRoad)){
			nextRoads.Add(addRoad);
		}
	}
	
	public Run_Road GetRandomNextRoad(){
		if(nextRoads.Count > 0){
			return nextRoads[Random.Range(0,nextRoads.Count)];
		}
		return null;
	}
	
	public Run_Road GetNextRoad(int index){
		if(index < nextRoadCount){
			return nextRoads[index];
		}
		return null;
	}
	
	public void RemoveNextRoad(Run_Road removeRoad){
		if(nextRoads.Contains(removeRoad)){
			nextRoads.Remove(removeRoad);
		}
	}
	
	#endregion
	
	#region bridge
	
	/// <summary>
	/// Bridge to the bridgeRoad by startRoad.
	/// </summary>
	/// <param name="bridgeRoad">Bridge road.</param>
	public void Bridge(Run_Road bridgeRoad){
		// Moves this road's start onto the end of bridgeRoad; only this road's position changes.
		transform.position = bridgeRoad.endPoints;
	}
	
	#endregion
	
	#region show functions
	
	/// <summary>
	/// Shows the items.
	/// </summary>
	public void ShowItems(){
		
		HideItems();
		
		Run_GameObjectPointsDataGroup pointGroup = GetPointsDataGroup(showGroupID);
		if(pointGroup != null){
			for(int i =0;i<pointGroup.pointsCount;i++){
				
				Run_GameObjectPoints temp = AddShowGameObjectPoint(pointGroup.GetPointsData(i));
				temp.Init();
			}
		}
	}
	
	/// <summary>
	/// Creates an empty child at the road's local origin orientation and hands it the point data.
	/// Null data yields null and creates nothing.
	/// </summary>
	public Run_GameObjectPoints AddShowGameObjectPoint(Run_GameObjectPointsData addData){
		if(addData == null){
			return null;
		}
		
		GameObject temp = new GameObject();
		temp.transform.parent = transform;
		temp.transform.localScale = Vector3.one;
		temp.transform.localEulerAngles = Vector3.zero;
		temp.name = "Point";
		Run_GameObjectPoints result = temp.AddComponent<Run_GameObjectPoints>();
		// Registered here so HideItems can destroy it later.
		showGameObjectPoints.Add(result);
		result.SetPointData(addData);
		return result;
	}
	
	public void UpdateShowPointTransform(){
		for(int i =0;i<showGameObjectPoints.Count;i++){
			showGameObjectPoints[i].UpdateTransform();
		}
	}
	
	/// <summary>
	/// 隱藏場景中的道具和障礙物
	/// </summary>
	public void HideItems(){
		for(int i = 0 ; i < showGameObjectPoints.Count ; i++){
			Run_GameObjectPoints temp = showGameObjectPoints[i];
			// Destroyed objects compare equal to null in Unity, so stale entries are skipped, and
			// the list is cleared afterwards.
			if(temp != null){
				temp.Hide();
				DestroyImmediate(temp.gameObject);
			}
		}
		showGameObjectPoints.Clear();
	}
	
	#endregion
	
	#region save and load
	
	public void Save(){
		
	}
	
	#endregion
}
