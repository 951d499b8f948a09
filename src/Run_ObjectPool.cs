/*
 * Reuses Run_GameObject instances instead of creating and destroying them, through a lazily
 * created singleton. In play mode, AddObject pops an inactive instance from a per-name list and
 * creates one only when that list is empty. HideObject deactivates an instance and pushes it back
 * under the pool's own object. The name is the key, so an instance must keep its prefab's name to
 * return to the right list. In the editor outside play mode, both methods skip pooling: AddObject
 * plainly instantiates and HideObject destroys at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Run_ObjectPool : MonoBehaviour {

    private static Run_ObjectPool _inter;

    public static Run_ObjectPool inter
    {
        get {
            // The first access creates the host object. Outside play mode in the editor it is
            // hidden and not saved with the scene; otherwise it survives scene loads.
            if (_inter == null)
            {
                GameObject go = new GameObject();
                go.name = "Run_ObjectPool";
                _inter = go.AddComponent<Run_ObjectPool>();
                if (Application.isEditor&&!Application.isPlaying)
                {
                    go.hideFlags = HideFlags.HideAndDontSave;
                }
                else
                {
                    go.hideFlags = HideFlags.None;
                    DontDestroyOnLoad(go);
                }
            }

            return _inter;
        }
    }

    private Dictionary<string, List<Run_GameObject>> objectPool = new Dictionary<string, List<Run_GameObject>>();

    /// <summary>
    /// 添加物体
    /// </summary>
    public Run_GameObject AddObject(Run_GameObject obj)
    {
        return AddObject(obj, null, Vector3.zero, Quaternion.identity);
    }
    /// <summary>
    /// 添加物体
    /// </summary>
    public Run_GameObject AddObject(Run_GameObject obj,Transform parent)
    {
       return AddObject(obj, parent, Vector3.zero, Quaternion.identity);
    }
    /// <summary>
    /// 添加物体
    /// </summary>
    public Run_GameObject AddObject(Run_GameObject obj, Transform parent,Vector3 position,Quaternion quaternion)
    {
        Run_GameObject result=null;
        if (Application.isEditor&&!Application.isPlaying)
        {
            GameObject go = GameObject.Instantiate(obj.gameObject) as GameObject;
            go.transform.parent = parent;
            go.transform.localPosition = position;
            go.transform.rotation = quaternion;
            go.transform.localScale = Vector3.one; 
            result = go.GetComponent<Run_GameObject>();
        }
        else
        {
            if (!objectPool.ContainsKey(obj.name))
            {
                objectPool.Add(obj.name, new List<Run_GameObject>());
            }

            List<Run_GameObject> assetList = objectPool[obj.name];
            if (assetList.Count <= 0)
            {
                GameObject go = GameObject.Instantiate(obj.gameObject) as GameObject;
                // Renaming drops the "(Clone)" suffix Unity adds, so HideObject later files the
                // instance under the same key.
                go.name = obj.name;
                go.SetActive(false);
                assetList.Add(go.GetComponent<Run_GameObject>());
            }

            // Taking the last entry makes reuse last-in, first-out.
            result = assetList[assetList.Count - 1];

            assetList.Remove(result);

            result.gameObject.SetActive(true);
            result.transform.parent = parent;
            result.transform.localScale = Vector3.one;
            // Position is set local to the new parent while rotation is set in world space, and
            // scale is reset to one on every reuse.
            result.transform.localPosition = position;
            result.transform.rotation = quaternion;
        }

        return result;
    }

    /// <summary>
    /// 隐藏物体
    /// </summary>
    public void HideObject(Run_GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        if(Application.isEditor&&!Application.isPlaying)
        {
            DestroyImmediate(obj.gameObject);
        }
        else
        {
            if (!objectPool.ContainsKey(obj.name))
            {
                objectPool.Add(obj.name, new List<Run_GameObject>());
            }

            List<Run_GameObject> assetList = objectPool[obj.name];
            // An instance that is already in the list is ignored when handed back, so it is never
            // queued twice.
            if (!assetList.Contains(obj))
            {
                assetList.Add(obj);
                obj.gameObject.SetActive(false);
                obj.transform.parent = this.transform;
            }
        }
    }

}
