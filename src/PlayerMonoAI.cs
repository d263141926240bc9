/*
 * Drives a side-scrolling runner character through a state machine that runs once per physics
 * step. FixedUpdate removes gravity from the rigidbody velocity unless the character is on a rope
 * or swing. Once StartMove has set the start flag, it uses any buffered jump request in applyJump
 * and then calls the handler for the current state to set horizontal velocity or follow a rope or
 * swing target. Collision and trigger callbacks change the state: ground and wall contacts restore
 * jump rights, and tagged volumes start rope climbs, spring jumps, swings and sand slowdowns. Init
 * must run before anything else because it fetches the Rigidbody, Animator and the PlayerBox that
 * reports frontal blocking, and PlayerAnim also changes movement flags besides playing animations.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerMonoAI : MonoBehaviour
{
    //玩家方向这个方向是用来切换的
    enum PlayerDirection
    {
        Right,
        Left,
    }
    //玩家跳跃的跳跃方向
    enum PlayerJumpDir
    {
        Right,
        Left,
        None,
    }

    //玩家状态机
    enum PlayerState
    {
        Idle = 0,                 //静止不动
        Run = 1,                  //跑步
        Jump = 2,                 //跳跃
        ClimbRopeUp = 3,          //上爬绳子
        ClimbRopeDown = 4,        //下爬绳子
        RopeDown = 5,             //下爬过后
        HighJump = 6,             //弹簧高跳
        Swing = 7,                //摆
    }

    /// <summary>
    /// Equals Walk.speed times DisTimer, and Run adds to DisTimer only while the rigidbody moves
    /// the way mDir points.
    /// </summary>
    public float Distance;                                   // 计算距离
    private float DisTimer;                                 //计算时间
    private int QuanNum;                                    // 圈数

    /// <summary>
    /// +1 when running right and -1 when running left, set by Run and multiplied with velocity.x to
    /// test forward motion.
    /// </summary>
    private int mDir = 1;                                 // 移动方向
    /// <summary>
    /// pDirection is the current facing, and correntDirection is the wanted direction set by Init
    /// and the DirRight/DirLeft triggers; it is copied into pDirection on delayed landing turns,
    /// springs and swings.
    /// </summary>
    private PlayerDirection pDirection, correntDirection;   // 玩家方向info
    /// <summary>
    /// pJumpDirection picks the sign of horizontal velocity in Jump and HighJump; with None, those
    /// methods leave velocity.x as it is.
    /// </summary>
    private PlayerJumpDir pJumpDirection, lastJumpDir;      //玩家跳跃方向info
    private PlayerState pPlayerState;                       //玩家状态info

    private bool _isGround;                                 //玩家是否着地info
    private bool _isJump;                                   //玩家是否跳跃info
    /// <summary>
    /// Set by InputJump and cleared at the end of every FixedUpdate, so a press counts only in the
    /// next physics step.
    /// </summary>
    private bool _jumpInput;                                //玩家是否按下按钮info
    private bool _canSecondJump;                            //是否能二段跳info
    private int jumpDir = 2;                                //跳跃方向info
    private float jumpTime;

    private bool _GameStart;                                //是否打开跑步
    private bool _isOnWall;                                 //墙info
    private bool _isOnWallGround;                           //墙上和墙下
    private bool _isClimbing;                               //是否在上绳子
    private bool _isSwing;                                  //是否在上Swing
    private bool _isFang;                                   //玩家后仰动画开关
    private bool isJumping;                                 //是否是跳跃中
    private bool isCanRope;                                 //是否能爬绳
    private bool _isRope;                                   //是否爬上绳子了
    private bool _isSha;                                    //是否踩到沙子了

    private Rigidbody mRig;                                 //刚体
    private Animator mAnim;                                 //动画
    private PlayerBox rbox;                                 //是否碰到墙体上
    /// <summary>
    /// Reused velocity buffer: x is computed from speed, and y is copied from the rigidbody so that
    /// vertical motion survives the write.
    /// </summary>
    private Vector3 moveVelocity;
    private bool isSilt;                                          //如果播放中，跳跃还是滑翔


    // ================回跳=====================

    //控制玩家跳跃的是否的速度变化，如果在跳跃中玩家还是一直向前，而后突然变慢
    float huaSpeed = 1;
    /// <summary>
    /// Multiplies horizontal speed while airborne: 0 stops sideways motion when blocked in front, 1
    /// is normal, and sand sets it to Walk.shaJumpSpeed.
    /// </summary>
    float highSpeed = 1;
    bool climbAutoJump;
    bool isJumpMaxPoint;
    Vector3 swingPos;

    /// <summary>
    /// Rope, swing point or rope-top transform being followed; it also lets re-entry of the same
    /// rope be ignored, and PlayerAnim("Run") or PlayerAnim("DownA1") clears it.
    /// </summary>
    Transform climbTarget;
    // ================回跳=====================


    [Tooltip("行走的数据")]
    public WalkSettings Walk = WalkSettings.Default();      //行走的数据
    [Tooltip("跳跃的数据")]
    public AirSettings Air = AirSettings.Default();         //跳跃的数据
    [Tooltip("特效的数据")]
    public EffectSetting Effect = EffectSetting.Default();  //特效的数据

    public bool isGround { get { return _isGround; } }
    public bool isJump { get { return _isJump; } }

    //外部调用跳跃
    public void InputJump()
    {
        // Requests made before StartMove, or after a win, loss or finish, are dropped.
        if (!_GameStart) return;
        _jumpInput = true;
    }

    //初始化数据
    public void Init(int index)
    {
        // Components are looked up only on the first Init and reused afterwards; the Animator must
        // be on child 0 and a child named "RightBox" must carry a PlayerBox.
        if (mRig == null)
        {
            mRig = GetComponent<Rigidbody>();
            mAnim = transform.GetChild(0).GetComponent<Animator>();
            rbox = transform.Find("RightBox").GetComponent<PlayerBox>();
        }
        // Index 1 faces right, and any other value faces left.
        if (index == 1)
        {
            SameDir("Right");
            correntDirection = PlayerDirection.Right;
        }
        else
        {
            SameDir("Left");
            correntDirection = PlayerDirection.Left;
        }
        rbox.quanNum = 0;
        transform.localEulerAngles = Vector3.zero;
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Idle");
        
        _isRope = false;
        _isOnWall = false;
        _isClimbing = false;
        _isFang = false;
        _isSha = false;
        _isSwing = false;
        isCanRope = false;
    }

    //玩家开始跑
    public void StartMove()
    {
        // Assumes the character stands on the ground, so a first jump and a second jump are both
        // available.
        pPlayerState = PlayerState.Run;
        _GameStart = true;
        _isGround = true;
        _canSecondJump = true;
    }

    //每帧处理
    void FixedUpdate()
    {
        // Gravity applies even before the start, so an idle character still falls.
        applyGravity();
        if (_GameStart)
        {
            applyJump();
            MoveMovent();
        }
        // Cleared after handling so an unused press does not carry into later steps.
        _jumpInput = false;
    }

    void MoveMovent()
    {
        switch (pPlayerState)
        {
            case PlayerState.Idle:
                break;
            case PlayerState.Run:
                Run();
                break;
            case PlayerState.Jump:
                Jump();
                break;
            case PlayerState.ClimbRopeUp:
                Climbing();
                break;
            case PlayerState.ClimbRopeDown:
                // applyGravity has already run this step, but this assignment replaces the whole
                // velocity, so the slide-down speed stays constant.
                mRig.velocity = Vector3.down * Air.RopeDown * Time.deltaTime;
                break;
            case PlayerState.RopeDown:
                // Gravity is off here because ClimbState set _isRope; the push along -right builds
                // up every step until the player comes within 2 units of the target's first child.
                // The player then faces the side they are on and jumps with 1.5 times jumpSpeed.
                mRig.velocity -= climbTarget.right * Time.deltaTime * Air.HuaRope;
                if (Vector3.Distance(climbTarget.GetChild(0).transform.position, transform.position) < 2)
                {
                    if (transform.position.x > climbTarget.position.x)
                    {
                        SameDir("Right");
                    }
                    else
                    {
                        SameDir("Left");
                    }
                    _isRope = false;
                    PlayerAnim("Jump");
                    pPlayerState = PlayerState.Jump;
                    mRig.velocity += Vector3.up * Walk.jumpSpeed * 1.5f;
                }
                break;
            case PlayerState.HighJump:
                HighJump();
                break;

            case PlayerState.Swing:
                Swing();
                break;
        }
    }

    //普通跑步动画
    void Run()
    {
        // Speed is scaled by deltaTime: for example, speed 300 at a 0.02 s step with huaSpeed 1
        // gives 6 units/s, and huaSpeed 1.8 gives 10.8.
        if (pDirection == PlayerDirection.Left)
        {
            moveVelocity.x = -Walk.speed * Time.deltaTime * huaSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
            mDir = -1;
        }
        else
        {
            moveVelocity.x = Walk.speed * Time.deltaTime * huaSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
            mDir = 1;
        }

        // Distance grows only while actually moving forward, so a blocked run against a wall adds
        // nothing.
        if (transform.GetComponent<Rigidbody>().velocity.x * mDir > 0)
        {
            DisTimer += Time.deltaTime;
            Distance = Walk.speed * DisTimer;
        }

        // huaSpeed is exactly 1.8 only after touching a "Hua" collider; the run effect is hidden
        // once the "DownA1" slide animation has ended.
        if (huaSpeed == 1.8f)
        {
            if (!mAnim.GetCurrentAnimatorStateInfo(0).IsName("DownA1"))
            {
                Effect.effect_Run.SetActive(false);
            }
        }
    }

    //跳跃动画
    void Jump()
    {
        // jumpTime keeps rising for the whole jump and is reset only by a wall jump in applyJump.
        jumpTime += Time.deltaTime;
        bool hitWall = false;
        if (isJumping)
        {
            // When something blocks the front during a jump, sideways motion stops and the player
            // moves only vertically.
            if (DetectionJump2()) highSpeed = 0;
        }
        if (isJumping)
        {
            // Blocked while falling becomes a wall cling: PlayerAnim("JumpRLA") grants the second
            // jump again and keeps highSpeed at 0.
            if (mRig.velocity.y <= 0 && DetectionJump2())
            {
                _isOnWall = true;
                isJumpMaxPoint = true;
                PlayerAnim("JumpRLA");
                isJumpMaxPoint = false;
                isJumping = false;
                isSilt = false; 
                hitWall = true;
            }
        }
        // If the player was stopped but is not clinging, sideways speed comes back while rising
        // once the 0.5-unit side ray finds no Ground or Wall.
        if (!hitWall && highSpeed == 0)
        {
            if (mRig.velocity.y >= 0)
            {
                if (!DetectionJump()) highSpeed = 1;
            }
        }
        if (pJumpDirection == PlayerJumpDir.Left)
        {
            moveVelocity.x = -Walk.speed * Time.deltaTime * highSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
        }
        else if (pJumpDirection == PlayerJumpDir.Right)
        {
            moveVelocity.x = Walk.speed * Time.deltaTime * highSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
        }
    }

    void Swing()
    {

        // Pins the player 1 unit below the swing point each step; gravity is skipped because
        // _isRope is true, so only the position write moves the player.
        swingPos.x = climbTarget.position.x;
        swingPos.y = climbTarget.position.y - 1;
        swingPos.z = transform.position.z;
        transform.position = swingPos;
    }

    /// <summary>
    /// Same blocking and wall-cling rules as Jump, but horizontal speed is 0.8 times the jump
    /// speed.
    /// </summary>
    void HighJump()
    {
        jumpTime += Time.deltaTime;
        bool hitWall = false;
      
        if (isJumping)
        {
            if (DetectionJump2()) highSpeed = 0;
        }
        if (isJumping)
        {
            if (mRig.velocity.y <= 0 && DetectionJump2())
            {
                _isOnWall = true;
                isJumpMaxPoint = true;
                PlayerAnim("JumpRLA");
                isJumpMaxPoint = false;
                isJumping = false;
                isSilt = false;
                hitWall = true;
            }
        }
        if (!hitWall && highSpeed == 0)
        {
            if (mRig.velocity.y >= 0)
            {
                if (!DetectionJump()) highSpeed = 1;
            }
        }
        if (pJumpDirection == PlayerJumpDir.Left)
        {
            moveVelocity.x = -Walk.speed * Time.deltaTime * highSpeed * 0.8f;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
        }
        else if (pJumpDirection == PlayerJumpDir.Right)
        {
            moveVelocity.x = Walk.speed * Time.deltaTime * highSpeed * 0.8f;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
        }
    }

    void Climbing()
    {
        if (climbTarget != null)
        {
            // Constant upward velocity while climbing; when within 1 unit of the rope-top target,
            // the player jumps off with 0.7 times jumpSpeed, and "RopeUpB" clears _isRope so
            // gravity resumes.
            mRig.velocity = Vector3.up * Air.RopeUp * Time.deltaTime;
            if (Vector3.Distance(transform.position, climbTarget.position) < 1)
            {
                _isRope = false;
                SameDir();
                PlayerAnim("RopeUpB"); //上绳子跳跃过去
                pPlayerState = PlayerState.Jump;
                mRig.velocity += Vector3.up * Walk.jumpSpeed * 0.7f;
            }
        }

    }

    //改变跳跃方向
    void ChangeJumpDir()
    {
        // Flips the facing for wall jumps; if pJumpDirection is None, nothing changes.
        if (pJumpDirection == PlayerJumpDir.Right)
        {
            SameDir("Left");
        }
        else if (pJumpDirection == PlayerJumpDir.Left)
        {
            SameDir("Right");
        }
    }

    //实时改变方向
    void SameDir(string index = "", int dir = 1)
    {
        // An empty index reapplies pDirection to the jump direction and sprite scale. "Right" or
        // "Left" sets both directions, and dir 0 leaves the scale unflipped. The sign of scale x
        // mirrors the model at size 1.5, and any other string does nothing.
        if (index == string.Empty)
        {
            if (pDirection == PlayerDirection.Right)
            {
                pJumpDirection = PlayerJumpDir.Right;
                transform.localScale = Vector3.one * 1.5f;
            }
            else if (pDirection == PlayerDirection.Left)
            {
                pJumpDirection = PlayerJumpDir.Left;
                transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);
            }
        }
        else if (index == "Right")
        {
            pJumpDirection = PlayerJumpDir.Right;
            pDirection = PlayerDirection.Right;
            if (dir == 1)
                transform.localScale = Vector3.one * 1.5f;
        }
        else if (index == "Left")
        {
            pJumpDirection = PlayerJumpDir.Left;
            pDirection = PlayerDirection.Left;
            if (dir == 1)
                transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);
        }
    }

    //应用重力
    void applyGravity()
    {
        // Subtracts a fixed Air.Gravity per physics step, not scaled by deltaTime: for example,
        // 0.5 at 50 steps/s removes 25 units/s of upward speed each second.
        if (!_isRope)
        {
            var gravityMultiplier = Air.Gravity;
            Vector3 planetGravity = new Vector3(0, gravityMultiplier, 0);
            mRig.velocity -= planetGravity;
        }

    }

    //检测绳子方向
    public void ClimbState(Transform climbObj)
    {
        // Repeated calls for the current rope are ignored; otherwise velocity is reset and given a
        // small push of 30 × deltaTime along -right to start the slide.
        if (climbTarget == climbObj) return;
        _isClimbing = true;
        climbTarget = climbObj.transform;
        pPlayerState = PlayerState.RopeDown;
        _isRope = true;
        PlayerAnim("RopeDownA");//下绳子start
        mRig.velocity = Vector3.zero;
        mRig.velocity -= climbTarget.right * Time.deltaTime * 30;
    }

    //应用跳跃
    void applyJump()
    {
        if (!_jumpInput) return;
        // A jump needs ground contact or an unused second jump.
        if (!_isGround && !_canSecondJump) return;
        SameDir();
        highSpeed = 1;
        isJumping = true;
        // Airborne with a second jump left; on sand the method returns here, after highSpeed and
        // isJumping have already been set but with no jump applied.
        if (!_isGround && _canSecondJump)//二段跳跃。
        {
            if (_isSha) return;
            mRig.velocity = Vector3.zero;
            _canSecondJump = false;
            // A jump off a wall or a wall ledge turns the player around before the impulse.
            if (_isOnWall || _isOnWallGround)
            {
                jumpTime = 0;
                ChangeJumpDir();
            }
            if (_isOnWall)
            {
                mRig.velocity += Vector3.up * Walk.jumpSpeed;
                _isOnWall = false;
                if (jumpTime < 0.25f)
                {
                    PlayerAnim("Jump");//上墙进行跳跃
                }
                else
                {
                    PlayerAnim("Jump");
                }
            }
            else
            {
                mRig.velocity += Vector3.up * Walk.jumpSecondSpeed;
                PlayerAnim("Jump");
            }
        }
        else
        { //第一次跳跃
            // A first jump started while blocked in front goes straight up.
            if (DetectionJump2()) highSpeed = 0;
            PlayerAnim("Jump");
            if (_isSha)
            {
                // On sand the jump impulse is jumpSpeed multiplied by shaJumpSpeed.
                mRig.velocity += Vector3.up * Walk.jumpSpeed * Walk.shaJumpSpeed;
            }
            else
            {
                mRig.velocity += Vector3.up * Walk.jumpSpeed;
            }
        }
        // Every jump that gets here leaves the ground and wall states and clears the box flag, so
        // an old block does not carry over.
        pPlayerState = PlayerState.Jump;
        _isGround = false;
        _isOnWallGround = false;
        _isOnWall = false;
        rbox.isBlocked = false;
    }

    void OnCollisionEnter(Collision other)
    {
        if (!_GameStart) return;
        // "Hua" surfaces start a fast slide facing away from the collider's 180° yaw, at 1.8 times
        // run speed.
        if (other.gameObject.tag == "Hua")
        {
            pPlayerState = PlayerState.Run;
            if (other.transform.localEulerAngles.y == 180)
            {
                SameDir("Right");
            }
            else
            {
                SameDir("Left");
            }
            PlayerAnim("DownA1");
            huaSpeed = 1.8f;
            highSpeed = 1;
            return;
        }
        if (other.gameObject.tag == "Ground")
        {
            // The second operand also needs DetectionGround(), so this passes exactly when the
            // downward ray finds Ground.
            if (DetectionGround() || DetectionGround() && mAnim.GetCurrentAnimatorStateInfo(0).IsName("JumpRightA"))
            {
                // _isFang is set when a delayed turn fired in mid-air; the turn to
                // correntDirection is applied on landing.
                if (_isFang)
                {
                    pDirection = correntDirection;
                    SameDir();
                }
                _isGround = true;
                _canSecondJump = true;
                // Landing while clinging to a blocked wall turns the player away from it.
                if (highSpeed == 0 && _isOnWall && DetectionJump2())
                {
                    ChangeJumpDir();
                    highSpeed = 1;
                }
                _isOnWall = false;
                isJumping = false;
                if (huaSpeed != 1)
                    huaSpeed = 1;
                pPlayerState = PlayerState.Run;
                JianCheDir();
            }
            else if (isJumping)//碰到下面墙体 
            {
                // While rising into the underside of Ground, the contact is ignored.
                if (mRig.velocity.y > 0)
                {
                    return;
                }
                RaycastHit hit4;
                // Nothing within 2 units above means a ledge, which counts as a wall: the player
                // clings in Jump state if no ground is below.
                if (!Physics.Raycast(transform.position, Vector3.up, out hit4, 2f))
                {
                    _isOnWall = true;
                    _isOnWallGround = true;
                    isJumping = false;
                    if (!DetectionGround())
                    {
                        _canSecondJump = true;
                        pPlayerState = PlayerState.Jump;
                        PlayerAnim("JumpRLA");
                    }
                }
            }
        }
        // Also runs after a Ground contact unless it returned earlier, so a blocked front or a
        // Wall tag always marks a wall contact.
        if (DetectionJump2() || other.gameObject.tag == "Wall")//碰到墙 
        {
            _isOnWall = true;
            isJumping = false;
            if (!DetectionGround())
            {
                _isGround = false;
                _canSecondJump = true;
                pPlayerState = PlayerState.Jump;
                PlayerAnim("JumpRLA");
            }
            return;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "RopeRight" || other.tag == "RopeLeft")//上绳子
        {
            if (!_isRope)
            {
                // The same rope is ignored when the player is not on it and climbTarget is that
                // rope's top child.
                if (climbTarget != null && other.gameObject == climbTarget.parent.gameObject) return;
                if (other.GetComponent<Rigidbody>() != null)
                {
                    // Gives the rope's own rigidbody a fixed nudge up and to the right.
                    other.GetComponent<Rigidbody>().velocity = Vector3.right + Vector3.up;
                }
                _canSecondJump = true;
                climbAutoJump = false;
            }
            if (other.transform.parent.name == "Long-Rope-L" || other.transform.parent.name == "Long-Rope-R")
            {
                climbAutoJump = true;
            }
            if (other.gameObject.tag == "RopeRight")
            {
                // dir 0 sets the direction without flipping the scale, so the model keeps its
                // current look while on the rope.
                SameDir("Right", 0);
            }
            else
            {
                SameDir("Left", 0);
            }
            // Child 0 is the rope top that Climbing measures against.
            climbTarget = other.transform.GetChild(0);
            // Snaps to the rope's x while keeping the player's height and depth.
            Vector3 pos1 = other.transform.position;
            pos1.y = this.transform.position.y;
            pos1.z = transform.position.z;
            transform.position = pos1;
            pPlayerState = PlayerState.ClimbRopeUp;
            _isRope = true;
            PlayerAnim("RopeUpA");//跳跃上绳子
            mRig.velocity = Vector3.zero;
            return;
        }
        if (other.tag == "RopeDown")//下绳子
        {
            // Ignored when climbTarget already is this trigger.
            if (climbTarget != null && other.gameObject == climbTarget.gameObject) return;
            if (other.name == "RopeDownRight")
            {
                SameDir("Right");
            }
            else
            {
                SameDir("Left");
            }
            Vector3 pos2 = other.transform.position;
            pos2.y = this.transform.position.y;
            pos2.z = transform.position.z;
            transform.position = pos2;
            pPlayerState = PlayerState.ClimbRopeDown;
            PlayerAnim("RopeDown2");
            return;
        }
        // Springs launch straight up with tanhuangSpeed, take away the second jump and turn the
        // player to correntDirection.
        if (other.tag == "TanHuang")//弹簧
        {
            isJumping = true;
            _canSecondJump = false;
            _isGround = false;
            PlayerAnim("Jump");
            pPlayerState = PlayerState.HighJump;
            mRig.velocity = Vector3.zero;
            mRig.velocity += Vector3.up * Walk.tanhuangSpeed;
            pDirection = correntDirection;
            SameDir();
            return;
        }
        if (other.tag == "Swing")//摆
        {
            // Entry is refused while on a rope or swing, or when re-entering the swing whose point
            // is the current target.
            if (_isRope) return;
            if (climbTarget != null && other.gameObject == climbTarget.parent.gameObject) return;
            PlayerAnim("Swing");
            climbTarget = other.transform.Find("point");
            _isRope = true;
            mRig.velocity = Vector3.zero;
            pPlayerState = PlayerState.Swing;
            _canSecondJump = true;
            pDirection = correntDirection;
            SameDir();
            return;
        }
        // Direction markers only record the wanted direction; it takes effect at the next landing,
        // spring or swing.
        if (other.name == "DirRight")//改变方向
        {
            correntDirection = PlayerDirection.Right;
            return;
        }
        if (other.name == "DirLeft")//改变方向
        {
            correntDirection = PlayerDirection.Left;
            return;
        }
        // Adds a one-time downward kick of 10 units/s.
        if (other.tag == "HuaDown")
        {
            mRig.velocity += Vector3.down * 10;
            return;
        }
    }

    void OnTriggerStay(Collider other)//沙子
    {
        // Applied on every stay callback; leaving the sand resets only _isSha, so the speed values
        // stay until a landing or jump changes them.
        if (other.tag == "Sha")
        {
            _isSha = true;
            huaSpeed = Walk.shaSpeed;
            highSpeed = Walk.shaJumpSpeed;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Sha")
        {
            _isSha = false;
        }
    }

    /// <summary>
    /// Called on each landing: if the facing differs from correntDirection, the turn is delayed by
    /// 0.3 s.
    /// </summary>
    void JianCheDir()
    {
        PlayerAnim("Run");
        if (pDirection != correntDirection)
        {
            StartCoroutine(dir());
        }
    }

    IEnumerator dir()//检测和当前的角色朝向不一致时，同步朝向
    {
        yield return new WaitForSeconds(0.3f);
        // Turns only if the player is grounded after the delay; otherwise _isFang defers the turn
        // to the next landing.
        if (_isGround)
        {
            pDirection = correntDirection;
            SameDir();
            PlayerAnim("Run");
        }
        else
        {
            _isFang = true;
        }
    }

    public void PlayerAnim(string str)
    {
        // "Jump" restarts the jump clip from frame 0 (the "Silt" clip on sand), clears the rope
        // flags and hides the run effect without crossfading.
        if (str == "Jump")
        {
            _isClimbing = false;
            _isRope = false;
            if (_isSha)
            {
                mAnim.Play("Silt", 0, 0);
            }
            else
            {
                mAnim.Play("Jump1", 0, 0);
            }
            Effect.effect_Run.SetActive(false);
            return;
        }
        // The nested call crossfades into "JumpRightA" and hides the effect; the run effect is
        // then shown again, highSpeed is set to 0 and the method crossfades to "JumpRLA".
        if (str == "JumpRLA")
        {
            _canSecondJump = true;
            PlayerAnim("JumpRightA");
            Effect.effect_Run.SetActive(true);
            highSpeed = 0;
        }
        else if (str == "RopeUpB")
        {
            _isRope = false;
        }
        else if (str == "Run" || str == "DownA1")
        {
            Effect.effect_Run.SetActive(true);
            climbTarget = null;
        }
        else
        {
            Effect.effect_Run.SetActive(false);
        }
        // Every name except "Jump" ends here with a 0.3 crossfade.
        mAnim.CrossFade(str, 0.3f);
    }

    bool DetectionGround()//检测地板
    {
        RaycastHit[] hit1;
        if (pDirection == PlayerDirection.Right)
        {
            // The ray starts 0.5 above the pivot and is 1.8 long, so it reaches 1.3 below the
            // pivot; any Ground hit along it counts.
            hit1 = Physics.RaycastAll(transform.position + Vector3.up * 0.5f, Vector3.down, 1.8f);
        }
        else
        {
            hit1 = Physics.RaycastAll(transform.position + Vector3.up * 0.5f, Vector3.down, 1.8f);
        }
        for (int i = 0; i < hit1.Length; i++)
        {
            if (hit1[i].collider.tag == "Ground")
            {
                return true;
            }
        }
        return false;
    }

    bool DetectionJump()
    {
        // Casts 0.5 units in the facing direction and reports true for a Ground or Wall hit; it
        // returns false if no direction is set.
        if (pDirection == PlayerDirection.Right)
        {
            RaycastHit[] hit2 = Physics.RaycastAll(transform.position, Vector3.right, 0.5f);
            for (int i = 0; i < hit2.Length; i++)
            {
                if (hit2[i].collider.tag == "Ground" || hit2[i].collider.tag == "Wall")
                {
                    return true;
                }
            }
        }
        else if (pDirection == PlayerDirection.Left)
        {
            RaycastHit[] hit3 = Physics.RaycastAll(transform.position, Vector3.left, 0.5f);
            for (int i = 0; i < hit3.Length; i++)
            {
                if (hit3[i].collider.tag == "Ground" || hit3[i].collider.tag == "Wall")
                {
                    return true;
                }
            }
        }
        return false;
    }

    bool DetectionJump2()//检测玩家前面物体
    {
        // PlayerBox sets this flag, and applyJump clears it on every jump.
        return rbox.isBlocked;
    }

    /// <summary>
    /// Stops the player, raises and saves the level, tweens the camera field of view to 30 over 1
    /// s, turns the model 90° and shows the panel after 2 s.
    /// </summary>
    public void WinGame()
    {
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Victory");
        PlayerData.Instance.pLevel++;
        PlayerData.Instance.Save();
        var cam = CameraManger.Instance.pCamera;
        DOTween.To(() => cam.fieldOfView, x => cam.fieldOfView = x, 30, 1);
        transform.localRotation = Quaternion.Euler(0, 90, 0);
        transform.localScale = Vector3.one * 1.5f;
        StartCoroutine(victory());
    }
    /// <summary>
    /// Stops the player, plays the "Victory" animation and shows the same panel after 2 s, without
    /// touching the saved level.
    /// </summary>
    public void LoseGame()
    {
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Victory");
        StartCoroutine(victory());
    }
    IEnumerator victory()
    {
        yield return new WaitForSeconds(2f);
        UIManage.Instance.GetPanel("VicPanel").Show();
    }
    IEnumerator Lose()
    {
        yield return new WaitForSeconds(2f);
        UIManage.Instance.GetPanel("VicPanel").Show();
    }
    /// <summary>
    /// Stops the player and plays the animation without showing a panel.
    /// </summary>
    public void FinishGame()
    {
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Victory");
    }


}
