/*
 * Places one pooled game object at a stored offset from the parent and, when flagged to move,
 * slides it toward the player once play is under way. SetPointData swaps the data and reapplies
 * the transform. Init replaces the current pooled instance and sometimes swaps a prop for a random
 * one. Run_GameObjectPointsData holds the object, its stored transform and the movement settings.
 */
using UnityEngine;

//游戏对象点
public class Run_GameObjectPoints : MonoBehaviour
{
    //游戏的背景对象
    public Run_GameObject initRunGameObject;

    [SerializeField]
    [HideInInspector]
    Run_GameObjectPointsData _pointsData = new Run_GameObjectPointsData();

    public Run_GameObjectPointsData pointsData
    {
        get
        {
            return _pointsData;
        }
    }

    //设置对象点数据
    public void SetPointData(Run_GameObjectPointsData setData)
    {
        _pointsData = setData;
        UpdateTransform();
    }

    public void UpdateTransform()//更新位置，欧拉角度和大小
    {
        // The stored position is added to the parent's world position without the parent's
        // rotation or scale, so a parent is required; rotation and scale are applied as given.
        transform.position = pointsData.runGameObjectTransform.position + transform.parent.position;
        transform.eulerAngles = pointsData.runGameObjectTransform.eulerAngles;
        transform.localScale = pointsData.runGameObjectTransform.localScale;
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    void Update()
    {
        //背景道路是否移动
        if (pointsData.isMove)
        {
            if (Run_GameManger.instance.gameStatus != Run_GameManger.GameStatus.Wait &&
                Run_GameManger.instance.gameStatus != Run_GameManger.GameStatus.StartGame)
            {
                // Movement waits until this point is within startMoveDis ahead of the player along
                // z. With the defaults it starts 73 units ahead and moves 15 units per second.
                float moveDis = transform.position.z - Run_GameManger.instance.getPlayer.transform.position.z;

                if (moveDis <= pointsData.startMoveDis)
                {
                    Move();
                }
            }
        }
    }

    //背景道路线速度移动
    void Move()
    {
        // Translate works in local space by default, so the direction follows this object's
        // rotation.
        transform.Translate(-Vector3.forward * pointsData.moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 初始化游戏背景属性
    /// </summary>
    public void Init()
    {
        if (pointsData.runGameObject == null)
        {
            return;
        }

        // The old instance goes back to the pool before a new one is taken.
        Hide();//隐藏掉道路

        Run_GameObject go = pointsData.runGameObject;

        if (Application.isPlaying && pointsData.runGameObject.GetComponent<Run_Props>() != null)
        {
            pointsData.runGameObject.GetComponent<Run_Props>().Load();

            float r = Random.Range(0f, 1f);
            // Only while playing, a prop slot has about a 4% chance per Init to get a random
            // registered prop instead.
            if (r < 0.04f)
            {
                Run_Props pro = Run_GameManger.instance.gameObjectManger.GetRandomProps();

                if (pro != null)
                {
                    go = pro;
                }
            }
        }

        initRunGameObject = Run_ObjectPool.inter.AddObject(go, transform, Vector3.zero, Quaternion.identity);

        // Resets local rotation so the instance matches this point's orientation.
        initRunGameObject.transform.localEulerAngles = Vector3.zero;
    }


	public void Hide()
	{
		if (initRunGameObject != null)
		{
			Run_ObjectPool.inter.HideObject(initRunGameObject);
		}
		else
		{
			Debug.Log("Object Is Null!");
		}
	}
}

[System.Serializable]
//游戏对象的数据
public class Run_GameObjectPointsData
{
    //游戏对象
    [SerializeField]
    Run_GameObject _runGameObject;

    //是否移动
    public bool isMove = false;

    public Run_GameObject runGameObject
    {
        get
        {
            return _runGameObject;
        }
        set
        {
            _runGameObject = value;
        }
    }

    [SerializeField]
    [HideInInspector]
    Run_Transform _runGameObjectTransform = new Run_Transform();

    public Run_Transform runGameObjectTransform
    {
        get
        {
            return _runGameObjectTransform;
        }
        set
        {
            _runGameObjectTransform = value;
        }
    }
    //移动的初始距离
    public float startMoveDis = 73;

    //游戏对象每次移动的速度
    public float moveSpeed = 15;

    //赋值
    public void Copy(Run_GameObjectPointsData copyPoint)
    {
        // Copies only the flag and the object reference; the transform and movement values stay as
        // they were.
        isMove = copyPoint.isMove;
        _runGameObject = copyPoint.runGameObject;
    }
}
