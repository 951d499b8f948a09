/*
 * Drives the game camera. It starts at startView, then eases after the player in height and
 * sideways once play starts. It turns toward the track until its yaw is near zero, which raises
 * isGamingView for Run_GameManger to enter Gaming. Player hit and landing events play shake and
 * landing animations.
 */
using UnityEngine;

//游戏摄像机
public class Run_Camera : Cyvotor_ComponentSingletonObject<Run_Camera>
{
    public Transform startView;         //开始时趋向移动的视图
    public float hight;                 //游戏过程中预设相机与主角的高度
    public float distance;              //游戏过程中预设相机与主角的距离
    public Vector3 angle;               //游戏过程中相机的角度
    bool _isGamingView = false;         //标记摄像机是否处理正常游戏视图

    Run_Player player;                  //主角
    Vector3 playerPos;                  
    new Animation animation;            //相机动画

    public bool isGamingView
    {
        get
        {
            return _isGamingView;
        }
    }

    void Start()
    {
        animation = GetComponent<Animation>();
        player = Run_GameManger.instance.player;
        transform.position = startView.position;
        transform.eulerAngles = startView.eulerAngles;

        player.onHit += OnPlayerHit;
        player.onGrounded += OnPlayerGrounded;
    }

    // 相机根据主角的状态执行对应操作
    void LateUpdate()
    {
        Run_GameManger game = Run_GameManger.instance;
        switch (game.gameStatus)
        {
            case Run_GameManger.GameStatus.Wait:

                break;
            case Run_GameManger.GameStatus.StartGame:
            case Run_GameManger.GameStatus.Gaming:
                playerPos = player.transform.position;
                UpdateCamera();
                break;
        }
    }

    // 相机移动方式
    void UpdateCamera()
    {
        // 相机垂直移动
        float targetY = transform.position.y;
        // Height retargets only when the player is grounded, flying with jet cans or as superman,
        // or more than 4 units away; otherwise the target stays at the current height and the
        // camera holds still vertically mid-jump.
        if(player.isGrounded || player.isJetCans || player.isSuperMan || Mathf.Abs(player.transform.position.y-transform.position.y)>4)
        {
            targetY = playerPos.y + hight;
            if (player.isJetCans || player.isSuperMan)
            {
                targetY = playerPos.y + hight * 0.5f;
            }
        }

        float currentY = transform.position.y;
        // Moves deltaTime*4 of the remaining gap each frame, about 6.7% at 60 fps; sideways easing
        // below uses 7, about 11.7%.
        currentY += (targetY - currentY) * Time.deltaTime * 4;


        // 相机左右随着主角移动
        float currentX = transform.position.x;
        currentX += (playerPos.x - transform.position.x) * Time.deltaTime * 7;

        // 相机移动
        transform.position = new Vector3(currentX, currentY, playerPos.z + distance);

        // 视图方向角
        if (transform.eulerAngles.y > 0.2f || transform.eulerAngles.y < -0.2f)
        {
            // Keeps aiming at the track centre, two units up at the player's depth, until yaw
            // falls within 0.2 degrees; after that _isGamingView stays true.
            transform.LookAt(new Vector3(0, 0, player.transform.position.z) + Vector3.up * 2);
        }
        else
        {
            _isGamingView = true;
        }
    }

    // 角色与障碍物碰撞时
    void OnPlayerHit(Vector3 hitPosition)
    {
        animation.Play("CameraShake");
    }

    // 角色落地时
    void OnPlayerGrounded()
    {
        animation.Play("CameraGround");
    }

    /// <summary>
    /// 储存相机设置
    /// </summary>
    [ContextMenu("SaveSetting")]
    public void SaveSetting()
    {
        // A context-menu action that copies the camera's current height, depth and rotation into
        // the preset fields.
        hight = transform.position.y;
        distance = transform.position.z;
        angle = transform.eulerAngles;
    }

    /// <summary>
    /// 将相机设置设为储存的设置
    /// </summary>
    [ContextMenu("SetToSetting")]
    public void SetToSetting()
    {
        // Runs one eased step as if the player stood at the origin; player must already be set by
        // Start.
        playerPos = Vector3.zero;
        UpdateCamera();
    }
}
