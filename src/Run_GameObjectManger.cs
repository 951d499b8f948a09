/*
 * Keeps three serialized registries of road backgrounds, obstacles and props. Each object is added
 * once and is removed from every list, along with destroyed entries. The getters ending in Object
 * return fresh lists typed as the shared base Run_GameObject, and GetRandomProps picks from the
 * prop list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏背景、障碍物、道具类。
/// </summary>
public class Run_GameObjectManger : MonoBehaviour
{
    /// <summary>
    /// Hidden in the Inspector but still serialized, so the contents persist with the scene or
    /// prefab.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<Run_RoadBackground> roadBackgrounds = new List<Run_RoadBackground>();
    [HideInInspector]
    [SerializeField]
    List<Run_Obstacle> obstacles = new List<Run_Obstacle>();
    [HideInInspector]
    [SerializeField]
    List<Run_Props> props = new List<Run_Props>();

    public List<Run_RoadBackground> getRoadBackgrounds
    {
        get
        {
            return roadBackgrounds;
        }
    }

    public List<Run_Obstacle> getObstacles
    {
        get
        {
            return obstacles;
        }
    }

    public List<Run_Props> getProps
    {
        get
        {
            return props;
        }
    }

    public List<Run_GameObject> getRoadBackgroundObject
    {
        get
        {
            // Builds a new list on every call, so adding to the result leaves the registry
            // unchanged.
            List<Run_GameObject> obj = new List<Run_GameObject>();
            for (int i = 0; i < getRoadBackgrounds.Count; i++)
            {
                obj.Add(roadBackgrounds[i]);
            }
            return obj;
        }
    }

    public List<Run_GameObject> getObstaclesObject
    {
        get
        {
            List<Run_GameObject> obj = new List<Run_GameObject>();
            for (int i = 0; i < getObstacles.Count; i++)
            {
                obj.Add(obstacles[i]);
            }
            return obj;
        }
    }

    public List<Run_GameObject> getPropsObject
    {
        get
        {
            List<Run_GameObject> obj = new List<Run_GameObject>();
            for (int i = 0; i < getProps.Count; i++)
            {
                obj.Add(props[i]);
            }
            return obj;
        }
    }

    void Start()
    {

    }
    void Update()
    {

    }

    public void AddBackground(Run_RoadBackground addBackground)
    {
		// Null and already-listed entries are ignored, so each object appears at most once.
		if (addBackground == null)
		{
			return;
		}
        if (!roadBackgrounds.Contains(addBackground))
        {
            roadBackgrounds.Add(addBackground);
        }
    }

    public void AddObstacles(Run_Obstacle addObs)
    {
        if (addObs == null)
        {
            return;
        }
        if (!obstacles.Contains(addObs))
        {
            obstacles.Add(addObs);
        }
    }

    public void AddProps(Run_Props addProps)
    {
        if (addProps == null)
        {
            return;
        }
        if (!props.Contains(addProps))
        {
            props.Add(addProps);
        }
    }

    public void RemoveObject(Run_GameObject removeObject)
    {
        if (removeObject == null)
        {
            return;
        }
		// Walks backward so RemoveAt does not shift unvisited items. Entries that compare equal to
		// null, such as destroyed Unity objects, are purged as well.
		for (int i = roadBackgrounds.Count - 1; i >= 0; i--) 
		{
			if (roadBackgrounds[i] == null) 
			{
				roadBackgrounds.RemoveAt(i);
			} 
			else if (removeObject == roadBackgrounds[i])
			{
				roadBackgrounds.RemoveAt(i);
			}
		}
		// The same object is checked against all three lists, since the parameter is typed as the
		// shared base.
		for (int i = obstacles.Count - 1; i >= 0; i--) 
		{
			if (obstacles[i] == null) 
			{
				obstacles.RemoveAt(i);
			} 
			else if (removeObject == obstacles[i])
			{
				obstacles.RemoveAt(i);
			}
		}
		for (int i = props.Count - 1; i >= 0; i--) 
		{
			if (props[i] == null) 
			{
				props.RemoveAt(i);
			} 
			else if (removeObject == props[i])
			{
				props.RemoveAt(i);
			}
		}
    }

    public Run_Props GetRandomProps()
    {
        if (props.Count > 0)
        {
            // Unity's integer Random.Range excludes the upper bound, so the index stays within
            // 0..Count-1; an empty list returns null.
            return props[Random.Range(0, props.Count)];
        }

        return null;
    }
}
