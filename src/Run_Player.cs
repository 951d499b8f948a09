/*
 * Drives the runner through a CharacterController. Update branches on the game manager's status;
 * while Gaming, it builds one displacement per frame from forward speed, queued lane moves, input,
 * and gravity or flight, then applies it with a single controller.Move. Input comes from keys in
 * the editor and from swipes elsewhere, and lanes are the indices -1, 0 and 1, spaced roadWidth
 * apart. Pickups start timed effects, which Update expires, and collisions can push the player
 * sideways or end the game. Delegates announce each action so the animator and audio components
 * can react.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 玩家
/// </summary>
public class Run_Player : MonoBehaviour
{
    /// <summary>
    /// Only Runing triggers an animation in SetPlayerStatus, and Death makes Update return at once.
    /// </summary>
    public enum PlayerStatus
    {
        /// <summary>
        /// 等待
        /// </summary>
        Wait,
        /// <summary>
        /// 跑步
        /// </summary>
        Runing,
        /// <summary>
        /// 开始超人模式
        /// </summary>
        StartSuperMan,
        /// <summary>
        /// 超人模式中
        /// </summary>
        SuperMan,
        /// <summary>
        /// 死亡
        /// </summary>
        Death,
    }

    /// <summary>
    /// Callbacks for other components; each one is invoked only after a null check, so an event
    /// with no subscribers is skipped.
    /// </summary>
    public delegate void OnJump();
    public delegate void OnDown();
    public delegate void OnFalling();
    public delegate void OnGrounded();

    public delegate void OnLaneChangeStart();
    public delegate void OnLaneChangeEnd();

    public delegate void OnHit(Vector3 hitPosition);

    public delegate void OnPropsGet(Run_PropsType type);
    public delegate void OnPropsEffectStop(Run_PropsType type);
    public delegate void OnPropActivateAdd(PropActivate addActivate);
    public delegate void OnPropActivateRemove(PropActivate removeActivate);

    public OnJump onJump;
    public OnDown onDown;
    public OnFalling onFalling;
    public OnGrounded onGrounded;
    public OnLaneChangeStart onLaneChangeStart;
    public OnLaneChangeEnd onLaneChangeEnd;
    public OnHit onHit;
    public OnPropsGet onPropsGet;
    public OnPropsEffectStop onPropsEffectStop;
    public OnPropActivateAdd onPropActivateAdd;
    public OnPropActivateRemove onPropActivateRemove;

    /// <summary>
    /// UI展现用模型
    /// </summary>
    public GameObject playerUIModel;
    /// <summary>
    ///  玩家状态
    /// </summary>  
    public PlayerStatus playerStatus=PlayerStatus.Wait;

    /// <summary>
    /// Speed and gravity are per-second rates scaled by Time.deltaTime. jumpHeight is the upward
    /// speed a jump starts with: with gravity 20, the rise lasts 0.6 s and peaks about 3.6 units up
    /// (12 × 12 / 40).
    /// </summary>
    public float speed = 12;       /// 速度
    public float jumpHeight = 12;  /// 跳跃高度
    public float gravity = 20;     /// 重力
    public float roadWidth = 4f;   /// 跑道宽度

    /// <summary>
    /// The height Fly climbs to; the JetCans pickup sets it to 3.5 and Superman sets it to 9.
    /// </summary>
    private float flyHeight = 3f;

    public bool isAI=false;

    private bool _isMagnet = false;      /// 磁铁
    private bool _isJetCans = false;     /// 喷气背包
    private bool _isSuperman = false;     /// 超人
    private bool _isScoreX2 = false;         /// 双倍得分
    private bool _isOperationReversed = false;   /// 操作相反

    /// <summary>
    /// inTheAir holds the grounded state seen by the previous Gravity call, so take-off and landing
    /// are detected as edges.
    /// </summary>
    private bool inTheAir = false; /// 正在空中
    private bool isJump = false;      /// 正在跳跃
    private float inTheAirTime = 0f;
    /// <summary>
    /// The current vertical speed: Gravity moves y by it each frame and then lowers it by gravity ×
    /// deltaTime.
    /// </summary>
    private float targetHeight = 0f;

    /// <summary>
    /// A jump requested while airborne; Gaming fires it on the first grounded frame, and a lane
    /// change or slide cancels it.
    /// </summary>
    private bool groundAutoJump = false; /// 接地前自动跳跃

    private bool isDown = false;     /// 正在滑倒
    private float downTimeNote = 0f;

    /// <summary>
    /// The original controller shape, captured in Start so CancelDown can restore it after a slide
    /// shrinks it.
    /// </summary>
    private float controllerHeight = 0f;   /// CharacterController的高度
    private Vector3 controllerCenter = Vector3.zero;  /// CharacterController的中心
    
    /// <summary>
    /// The target lane, from -1 to 1. It changes as soon as a move is requested, before the body
    /// arrives. MoveToLane aims at x = currentRoadID × roadWidth, e.g. 1 × 4 = 4.
    /// </summary>
    private int currentRoadID = 0;  /// 当前跑道ID

    private CharacterController controller;

    private Run_PlayerAnimator playerAnimator;                          /// Animator

    private Vector2 mouseButtonDownPos = Vector2.zero;    /// 鼠标按下位置
    private bool playerInputing = false;                  /// 玩家正在输入操作

    private LaneChangeData curLaneChangeData;            /// 当前跑道数据

    /// <summary>
    /// Pending lane moves in request order; MoveToLane works on the first entry, and
    /// curLaneChangeData marks the one whose start event has already fired.
    /// </summary>
    private List<LaneChangeData> laneChangeData = new List<LaneChangeData>();  /// 跑道数据
    /// <summary>
    /// Holds at most one entry per prop type, because a repeat pickup refreshes the existing entry
    /// instead of adding another.
    /// </summary>
    private List<PropActivate> propActivate = new List<PropActivate>();        // 玩家道具效果

    /// <summary>
    /// A displacement for this frame, not a velocity. Gaming zeroes it each frame, but outside
    /// Gaming it is not reset.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;


    void Awake()
    {
        onJump += OnJumpEvent;
        onFalling += OnFallingEvent;
        onGrounded += OnGroundedEvent;
    }

    void OnJumpEvent()
    {
        Debug.Log("OnJump");
    }

    void OnFallingEvent()
    {
        Debug.Log("OnFalling");
    }

    void OnGroundedEvent()
    {
        Debug.Log("OnGrounded");
    }

    public bool isMagnet
    {
        get { return _isMagnet; }
    }
    public bool isJetCans
    {
        get { return _isJetCans; }
    }
    public bool isSuperMan
    {
        get { return _isSuperman; }
    }
    public bool isScoreX2
    {
        get { return _isScoreX2; }
    }
    public bool isOperationReversed {
        get { return _isOperationReversed; }
    }

    public bool isGrounded
    {
        get { return controller.isGrounded; }
    }

    public void SetPlayerStatus(PlayerStatus setStatus)
    {
        this.playerStatus = setStatus;
        switch (setStatus)
        {
            case PlayerStatus.Wait:
                break;
            case PlayerStatus.Runing:
                playerAnimator.Play(Run_PlayerAnimator.AnimationType.run);
                break;
        }
    }

    void Start()
    {

        controller = GetComponent<CharacterController>();

        playerAnimator = GetComponent<Run_PlayerAnimator>();

        controllerHeight = controller.height;

        controllerCenter = controller.center;

    }

    /// <summary>
    /// Wait only applies gravity, so the player settles onto the road; StartGame adds forward
    /// motion without reading input; GameOver moves nothing. Prop expiry still runs in every status
    /// unless the player is dead.
    /// </summary>
    void Update()
    {
        if (playerStatus == PlayerStatus.Death)
        {
            return;
        }
        switch (Run_GameManger.instance.gameStatus)
        {
            case Run_GameManger.GameStatus.Wait:
                Gravity();
                controller.Move(moveDirection);
                break;
            case Run_GameManger.GameStatus.StartGame:
                Move();
                Gravity();
                controller.Move(moveDirection);
                break;
            case Run_GameManger.GameStatus.Gaming:
                Gaming();
                break;
            case Run_GameManger.GameStatus.GameOver:
                break;
        }

        for (int i = 0; i < propActivate.Count; ++i)
        {
            PropActivate activate = propActivate[i];

            // An effect stops on the first frame more than effectTime seconds after its pickup or
            // last refresh; e.g. taken at 10 with effectTime 5, it stops just after 15. A removal
            // shifts the next entry into index i, so that entry is checked on the following frame.
            if (Time.time - activate.getTime > activate.effectTime)
            {
                StopPropsActivate(activate);
            }
        }

    }

    /// <summary>
    /// 玩家输入
    /// </summary>
    void PlayerInput()
    {
        // In the editor, A and D change lane, W jumps and S slides; other platforms read mouse or
        // touch swipes.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                LaneChange(true);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                LaneChange(false);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                Jump();

            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                Down();
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseButtonDownPos = Input.mousePosition;
                playerInputing = true;
            }

            // A swipe counts once it moves 2% of the screen width, e.g. 21.6 pixels on a
            // 1080-pixel-wide screen. Horizontal tests come first, so a diagonal swipe past the
            // threshold on both axes changes lane.
            float length = Screen.width * 0.02f;
            if (Input.GetMouseButton(0))
            {
                if (playerInputing)
                {
                    Vector2 nowPosition = Input.mousePosition;
                    if (nowPosition.x - mouseButtonDownPos.x > length)
                    {
                        LaneChange(false);
                        playerInputing = false;
                    }
                    else if (mouseButtonDownPos.x - nowPosition.x > length)
                    {
                        LaneChange(true);
                        playerInputing = false;
                    }
                    else if (nowPosition.y - mouseButtonDownPos.y > length)
                    {
                        Jump();
                        playerInputing = false;
                    }
                    else if (mouseButtonDownPos.y - nowPosition.y > length)
                    {
                        Down();
                        playerInputing = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 控制玩家状态
    /// </summary>
    void Gaming()
    {
        // Because MoveToLane runs before PlayerInput, a lane change requested this frame starts
        // moving on the next frame. All parts are summed into a single Move at the end.
        moveDirection = Vector3.zero;

        Move();
        if (laneChangeData.Count > 0)
        {
            MoveToLane();
        }

        PlayerInput();
        /// 接地后自动跳跃
        if (groundAutoJump)
        {
            if (isGrounded)
            {
                if (!isJump)
                {
                    Jump();
                }
            }
        }
        /// 滑倒结束
        if (isDown)
        {
            if (Time.time - downTimeNote >= 0.4f)
            {
                CancelDown();
            }
        }
        // While either flight effect is active, Fly replaces Gravity, so the vertical speed is
        // left untouched until flight ends.
        if (isJetCans)
        {
            Fly();
        }
        else if (isSuperMan)
        {
            Fly();
        }else
        {
            Gravity();
        }
        controller.Move(moveDirection);
    }

    /// <summary>
    /// 飞行
    /// </summary>
    void Fly()
    {
        // Climbs at 7 units per second and snaps to flyHeight on the frame it would reach or pass
        // it; e.g. at y 3.4 with deltaTime 0.02, the next y would be 3.54, so y is set to 3.5.
        float moveAmount = 7f * Time.deltaTime;
        float nowY = transform.position.y + moveAmount;

        bool arrived = false;
        if (nowY >= flyHeight)
        {
            arrived = true;
        }

        if (arrived)
        {
            transform.position = new Vector3(transform.position.x, flyHeight, transform.position.z);
        }
        else
        {
            moveDirection.y = moveAmount;
        }
    }

    /// <summary>
    /// 重力计算
    /// </summary>
    void Gravity()
    {
        // The move uses the vertical speed from before this frame's decrease.
        float amount = targetHeight * Time.deltaTime;
        moveDirection.y = amount;
        if (!isGrounded)
        {
            if (!inTheAir)
            {
                inTheAirTime = Time.time;
            }

            float newHeight = targetHeight - gravity * Time.deltaTime;
            if (newHeight < 0f)
            {
                // onFalling fires on the frame the speed turns from zero or above to negative, or
                // on the first airborne frame if the speed is already downward, as after running
                // off an edge.
                if (targetHeight >= 0f || !inTheAir)
                {
                    if (onFalling != null)
                    {
                        onFalling();
                    }
                }
            }

            targetHeight = newHeight;
            inTheAir = true;

        }
        else
        {
            if (inTheAir)
            {
                if (isJump)
                {
                    isJump = false;
                }
                // After landing, the speed is -1: a small steady downward push that keeps the
                // controller pressed against the ground so isGrounded stays true.
                targetHeight = -1f;
                inTheAir = false;
                if (onGrounded != null)
                {
                    onGrounded();
                }
                Debug.Log("Is Grounded!");
            }
        }
    }


    /// <summary>
    /// 移动
    /// </summary>
    void Move()
    {
        // Superman is checked after JetCans, so with both active Superman wins: a base speed of 12
        // gives 18 rather than 15.6.
        float _speed = speed;
        if (isJetCans)
        { 
            _speed = speed * 1.3f;
        }
        if(isSuperMan)
        {
            _speed = speed * 1.5f;
        }
        moveDirection.z = _speed * Time.deltaTime;
    }

    /// <summary>
    /// 变道
    /// </summary>
    void MoveToLane()
    {
        if (laneChangeData.Count <= 0)
        {
            return;
        }

        // onLaneChangeStart fires once for each new head of the queue, including a head that
        // replaced an opposite move.
        if (curLaneChangeData != laneChangeData[0])
        {
            /// 如果当前移动与变道数据不同
            curLaneChangeData = laneChangeData[0];
            if (onLaneChangeStart != null)
            {
                onLaneChangeStart();
            }
        }

        // Moves sideways at 7 units per second toward the final lane, since currentRoadID already
        // counts every queued move. A later entry in the same direction then finds itself at the
        // target and finishes on its first frame.
        float amount = 7f * Time.deltaTime;
        int direction = curLaneChangeData.leftMove ? -1 : 1;
        float targetX = currentRoadID * roadWidth;
        float moveAmount = direction * amount;
        float nowX = transform.position.x + moveAmount;

        bool arrived = false;
        if (curLaneChangeData.leftMove)
        {
            if (nowX <= targetX)
            {
                arrived = true;
            }
        }
        else
        {
            if (nowX >= targetX)
            {
                arrived = true;
            }
        }

        // Overshooting snaps x onto the target, and the entry is dropped so the next queued move
        // can begin.
        if (arrived)
        {
            laneChangeData.Remove(curLaneChangeData);
            curLaneChangeData = null;
            transform.position = new Vector3(targetX, transform.position.y, transform.position.z);
            if (onLaneChangeEnd != null)
            {
                onLaneChangeEnd();
            }
        }
        else
        {
            moveDirection.x = moveAmount;
        }
    }

    /// <summary>
    /// 跳跃
    /// </summary>
    void Jump()
    {
        if (isJump || !controller.isGrounded)
        {
            /// 如果当前正在跳跃
            /// 则执行接地后跳跃
            /// 因为跳跃在起跳点检测到地面
            /// 接地跳跃会导致错误
            if (!isSuperMan && !isJetCans)
            {
                groundAutoJump = true;
            }
            return;
        }

        CancelDown();

        targetHeight = jumpHeight;
        isJump = true;
        playerAnimator.Play(Run_PlayerAnimator.AnimationType.jumpUp);
        groundAutoJump = false;
        if (onJump != null)
        {
            onJump();
        }
    }

    /// <summary>
    /// 低头
    /// </summary>
    void Down()
    {
        // Slides are ignored while one is running or while flying. The controller shrinks to
        // height 0.2, centred at y 0.1, which spans 0 to 0.2 above the pivot.
        if (isDown || isSuperMan || isJetCans)
        {
            return;
        }
        groundAutoJump = false;
        isDown = true;
        downTimeNote = Time.time;
        playerAnimator.Play(Run_PlayerAnimator.AnimationType.downMove);
        controller.height = 0.2f;
        controller.center = new Vector3(0f, 0.1f, 0f);
        if (onDown != null)
        {
            onDown();
        }
    }

    /// <summary>
    /// 停止低头
    /// </summary>
    void CancelDown()
    {
        // Also called at every jump, so the cancelDown animation plays even when no slide was
        // active.
        playerAnimator.Play(Run_PlayerAnimator.AnimationType.cancelDown);
        controller.height = controllerHeight;
        controller.center = controllerCenter;
        isDown = false;
    }

    /// <summary>
    /// 变道
    /// </summary>
    void LaneChange(bool left)
    {
        groundAutoJump = false;

        if(isOperationReversed)
        {
            left = !left;
        }

        if (left)
        {
            // Lanes stop at -1 and 1; a request past the edge is ignored, with no queue entry or
            // animation.
            if (currentRoadID > -1)
            {
                LaneChangeData data = new LaneChangeData();
                currentRoadID -= 1;
                data.leftMove = true;
                AddLaneChangeData(data);

                playerAnimator.Play(Run_PlayerAnimator.AnimationType.leftMove);
            }
        }
        else
        {
            if (currentRoadID < 1)
            {
                LaneChangeData data = new LaneChangeData();
                currentRoadID += 1;
                data.leftMove = false;
                AddLaneChangeData(data);

                playerAnimator.Play(Run_PlayerAnimator.AnimationType.rightMove);
            }
        }
    }

    void AddLaneChangeData(LaneChangeData addData)
    {
        // A move opposite to the last queued one replaces it instead of being appended. For
        // example, while heading left from lane 0 to -1, a right request sets the lane back to 0
        // and the player turns back toward x 0.
        if (laneChangeData.Count > 0)
        {
            LaneChangeData lastData = laneChangeData[laneChangeData.Count - 1];
            if (lastData.leftMove == !addData.leftMove)
            {
                laneChangeData[laneChangeData.Count - 1] = addData;
            }
            else
            {
                laneChangeData.Add(addData);
            }
        }
        else
        {
            laneChangeData.Add(addData);
        }
    }

    void AddPropsActivate(Run_Props props)
    {
        // Picking up a type that is already active only restarts its timer and fires no event.
        for (int i = 0; i < propActivate.Count; ++i)
        {
            if (propActivate[i].propsType == props.propsType)
            {
                propActivate[i].getTime = Time.time;
                return;
            }
        }

        // onPropsGet fires before the flags change, and on every Gold pickup, since Gold never
        // gets an entry.
        if (onPropsGet != null)
        {
            onPropsGet(props.propsType);
        }

        bool addActivate = false;

        switch (props.propsType)
        {
            case Run_PropsType.Gold:
                Run_GameManger.instance.getGamingData.getGold += 1;
                break;
            case Run_PropsType.Magnet:
                playerAnimator.PlayMagnet();
                _isMagnet = true;
                Debug.Log("Get Props:Magnet");
                addActivate = true;
                break;
            case Run_PropsType.JetCans:
                _isJetCans = true;
                flyHeight = 3.5f;
                Debug.Log("Get Props:JetCans");
                addActivate = true;
                break;
            case Run_PropsType.Superman:
                _isSuperman = true;
                flyHeight = 9f;
                Debug.Log("Get Props:SuperMan");
                addActivate = true;
                break;
            case Run_PropsType.ScoreX2:
                _isScoreX2 = true;
                Debug.Log("Get Props:ScoreX2");
                addActivate = true;
                break;
            case Run_PropsType.OperationReversed:
                _isOperationReversed = true;
                Debug.Log("GetProps:OperationReversed");
                addActivate = true;
                break;
        }

        if (addActivate)
        {
            PropActivate newActivate = new PropActivate(props);
            propActivate.Add(newActivate);

            if (onPropActivateAdd != null)
            {
                onPropActivateAdd(newActivate);
            }
        }
    }

    void StopPropsActivate(PropActivate stopActivate)
    {
        // An entry no longer in the list is ignored, so stopping it twice has no effect. The
        // remove event fires before the effect-stop event.
        if (propActivate.Contains(stopActivate))
        {
            switch (stopActivate.propsType)
            {
                case Run_PropsType.Magnet:
                    playerAnimator.StopMagnet();
                    _isMagnet = false;
                    break;
                case Run_PropsType.JetCans:
                    _isJetCans = false;
                    Debug.Log("Stop Props:JetCans");
                    break;
                case Run_PropsType.Superman:
                    _isSuperman = false;
                    Debug.Log("Stop Props:Superman");
                    break;
                case Run_PropsType.ScoreX2:
                    _isScoreX2 = false;
                    break;
                case Run_PropsType.OperationReversed:
                    _isOperationReversed = false;
                    break;
            }
            propActivate.Remove(stopActivate);
            if (onPropActivateRemove != null)
            {
                onPropActivateRemove(stopActivate);
            }
            if (onPropsEffectStop != null)
            {
                onPropsEffectStop(stopActivate.propsType);
            }
        }
    }

    public bool HaveProps(Run_PropsType propsType)
    {
        for (int i = 0; i < propActivate.Count; ++i)
        {
            if (propActivate[i].propsType == propsType)
            {
                return true;
            }
        }
        return false;
    }

    public class LaneChangeData
    {
        /// <summary>
        /// 向左移动
        /// 否则向右移动
        /// </summary>
        public bool leftMove;
    }

    /// <summary>
    /// A timed effect record holding the type, pickup time and duration copied from the prop;
    /// getTime moves forward when the same type is picked up again.
    /// </summary>
    public class PropActivate
    {
        public float getTime;
        public float effectTime;
        public Run_PropsType propsType = Run_PropsType.Magnet;

        public PropActivate(Run_Props props)
        {
            propsType = props.propsType;
            getTime = Time.time;
            effectTime = props.effectTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (isAI)
        {
            return;
        }

        switch (other.tag)
        {
            case "Obstacle":

                break;
            case "Props":
                Run_Props props = other.GetComponent<Run_Props>();
                AddPropsActivate(props);

                Debug.Log("PropsHit");

                props.IsGet();

                break;
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (isAI)
        {
            return;
        }

        switch (hit.collider.tag)
        {
            case "Obstacle":
                if (playerStatus == PlayerStatus.Death)
                {
                    return;
                }

                bool hitForce = false;

                // A side hit pushes the player back the other way. When moving left without
                // reversal, this calls LaneChange(false); passing the reversed flag cancels the
                // flip that LaneChange applies, so the push is always physically to the right.
                if (hit.moveDirection.x < 0f)
                {
                    LaneChange(isOperationReversed);
                    hitForce = true;
                }
                if (hit.moveDirection.x > 0f)
                {
                    LaneChange(!isOperationReversed);
                    hitForce = true;
                } 
                if (hit.moveDirection.z > 0f)
                {
                    // A head-on hit kills only when the surface normal is within 10 degrees of
                    // Vector3.back, a face turned toward a player moving along +z.
                    float angle = Vector3.Angle(Vector3.back, hit.normal.normalized);
                    if (angle < 10f)
                    {
                        playerAnimator.Play(Run_PlayerAnimator.AnimationType.death);

                        Run_GameManger.instance.GameOver();
                        SetPlayerStatus(PlayerStatus.Death);
                        hitForce = true;
                    }
                }
                // onHit fires only for hits that caused a push or a death.
                if (onHit != null&&hitForce)
                {  
                    onHit(hit.point);
                }
                break;
        }
    }



}
