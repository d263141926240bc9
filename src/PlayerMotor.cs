/*
 * Drives a rigidbody runner character through a state machine. Init(index) fetches components and
 * resets flags, and StartMove begins play. InputJump only raises a request flag, which the next
 * FixedUpdate consumes in applyJump and then clears. Each physics step applies custom gravity
 * unless the player holds a rope, then runs the handler for pPlayerState. Collision and trigger
 * callbacks switch states for ground, walls, ropes, swings, springs and Sha areas. SameDir keeps
 * facing, jump direction, model scale and camera direction together, and the PlayerBox flag
 * rbox.isBlocked serves as the side-blocked test. Init must run first because every handler uses
 * the components it fetches.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerMotor : MonoBehaviour
{
    //玩家路程
    public float Distance;
    /// <summary>
    /// Counts time only while the run velocity points the way the player is heading, so Distance =
    /// Walk.speed × DisTimer. For example, speed 300 after 2 s of running gives 600.
    /// </summary>
    private float DisTimer;
    private int QuanNum;
    
    /// <summary>
    /// Sign of the last run direction, +1 right and -1 left, set by Run and used to check the x
    /// velocity's sign.
    /// </summary>
    private int mDir = 1;
    
    private enum PlayerDirection
    {
        Right,
        Left
    }
    
    private enum PlayerJumpDir
    {
        Right,
        Left,
        None
    }
    
    private enum PlayerState
    {
        Idle,
        Run,
        Jump,
        ClimbRopeUp,
        ClimbRopeDown,
        RopeDown,
        HighJump,
        Swing
    }
    
    //玩家方向
    private PlayerDirection pDirection;
    /// <summary>
    /// Direction the level currently wants, set by Init and the DirRight/DirLeft triggers.
    /// pDirection is brought back to it on TanHuang, Swing and after landing.
    /// </summary>
    private PlayerDirection correntDirection;
    //玩家状态
    private PlayerJumpDir pJumpDirection;
    private PlayerJumpDir lastJumpDir;
    private PlayerState pPlayerState;
    
    //玩家是否在地面
    private bool _isGround;
    //玩家是否跳跃
    private bool _isJump;
    //玩家跳跃输入
    private bool _jumpInput;
    //玩家第二次按跳跃
    private bool _canSecondJump;
    private int jumpDir;
    //玩家跳跃计时
    private float jumpTime = 0;
    //游戏是否开始
    private bool _GameStart;
    //玩家是否在墙体上
    private bool _isOnWall;
    /// <summary>
    /// Set when the player lands against the side of a Ground collider with open space above. The
    /// next air jump then reverses direction like a wall jump.
    /// </summary>
    private bool _isOnWallGround;
    private bool _isClimbing;
    private bool _isSwing;
    private bool _isFang;
    //玩家跳跃
    private bool isJumping;
    //玩家抓绳
    private bool isCanRope;
    private bool _isRope;
    //玩家是否在沙子上
    private bool _isSha;
    //玩家的Rigibody
    private Rigidbody mRig;
    //玩家的Animator
    private Animator mAnim;
    //right碰撞检测
    private PlayerBox rbox;
    /// <summary>
    /// Walk supplies run speed, jump speeds and the Sha and TanHuang factors; Air supplies gravity
    /// and rope speeds; Effect holds the run effect object toggled by PlayerAnim.
    /// </summary>
    [Tooltip("行走的数据")]
    public WalkSettings Walk = WalkSettings.Default();
    [Tooltip("跳跃的数据")]
    public AirSettings Air = AirSettings.Default();
    [Tooltip("特效的数据")]
    public EffectSetting Effect = EffectSetting.Default();
    //玩家动作的速度
    private Vector3 moveVelocity;
    //玩家滑铲
    private bool isSilt;

    /// <summary>
    /// Multiplier on run speed: 1 normally, 1.8f after a Hua contact, Walk.shaSpeed while inside
    /// Sha. It goes back to 1 on the next Ground landing.
    /// </summary>
    private float huaSpeed = 1;
    /// <summary>
    /// Multiplier on horizontal air speed: 0 while blocked sideways, so the player rises along a
    /// wall without pressing into it, otherwise 1 or Walk.shaJumpSpeed inside Sha.
    /// </summary>
    private float highSpeed = 1;

    /// <summary>
    /// Reused buffer for the swing position, so Swing builds no new vector each step.
    /// </summary>
    private Vector3 swingPos;
    //绳子的位置
    private Transform climbTarget;
    //攀爬自动跳
    private bool climbAutoJump;
    private bool isJumpMaxPoint;
    public bool isGround
    {
        get {
            return _isGround;
        }
    }

    public bool isJump
    {
        get {
            return _isJump;
        }
    }


    public void InputJump()
    {
        // A request made before StartMove is dropped rather than buffered.
        if (!_GameStart)
        {
            return;
        }   
        _jumpInput = true;
    }

    public void Init(int index)
    {
        // Components are fetched only once. Child 0 must carry an Animator and a child named
        // RightBox must carry a PlayerBox, or the lookups throw.
        if (mRig == null)
        {
            mRig = GetComponent<Rigidbody>();
            mAnim = transform.GetChild(0).GetComponent<Animator>();
            rbox = transform.Find("RightBox").GetComponent<PlayerBox>();
        }

        // Index 1 starts the player facing right; any other value starts it facing left.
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
        // Leaves the game stopped, so FixedUpdate only applies gravity until StartMove is called.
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
        huaSpeed = 1;
        highSpeed = 1;
    }
    
    public void StartMove()
    {
        pPlayerState = PlayerState.Run;
        _GameStart = true;
        // Marking the player grounded with a second jump available makes the first press a ground
        // jump.
        _isGround = true;
        _canSecondJump = true;
    }
    private void FixedUpdate()
    {
        // Gravity runs even before the start so the player settles onto the ground. _jumpInput is
        // then cleared every step, used or not, so a press lives for exactly one physics step.
        applyGravity();
        if (_GameStart)
        {
           
            applyJump();
            MoveMovent();
        }
        _jumpInput = false;
    }

  
    private void MoveMovent()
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
                // The velocity is overwritten each step, which also cancels the gravity just
                // applied, giving a constant slide. Inside FixedUpdate Time.deltaTime equals the
                // fixed step, so RopeDown 500 at 0.02 s gives 10 units/s downward.
                mRig.velocity = Vector3.down * Air.RopeDown * Time.deltaTime;
                break;
            case PlayerState.RopeDown:
                // Accelerates along the rope's negative right axis until within 2 units of its
                // first child. The player then faces away from the rope's x, drops the rope, and
                // is launched upward with 1.5 × jumpSpeed in the Jump state.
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
                    mRig.velocity += Vector3.up * Walk.jumpSpeed*1.5f;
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

    private void Run()
    {     
        // Only x is replaced; y is kept so that gravity and jumps still act. For example, speed
        // 400 at a 0.02 s step with huaSpeed 1.8 gives x = 14.4.
        if (pDirection==PlayerDirection.Left)
        {
            moveVelocity.x = -Walk.speed * Time.deltaTime * huaSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
            mDir = -1;
        }
        else
        {
            moveVelocity.x = Walk.speed *  Time.deltaTime*huaSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
            mDir = 1;
        }
        // The product with mDir is positive only when the actual x velocity matches the heading,
        // so a zero speed multiplier stops the count.
        if ( transform.GetComponent<Rigidbody>().velocity.x * mDir > 0)
        {
            DisTimer += Time.deltaTime;
            Distance = Walk.speed * DisTimer; 
        }
        // After a Hua boost (exactly 1.8f as set on collision), the run effect is hidden once the
        // animator has left DownA1.
        if (huaSpeed==1.8f&&(!mAnim.GetCurrentAnimatorStateInfo(0).IsName("DownA1")))
        {
            Effect.effect_Run.SetActive(false);
        }
      
    }

    private void Jump()
    {
        // jumpTime keeps growing through the air and is reset by wall jumps in applyJump.
        jumpTime += Time.deltaTime;
        // A side block removes horizontal push while rising.
        if (isJumping && DetectionJump2())
        {
            highSpeed = 0;
        }

        // Once the player is falling against the block, it latches onto the wall. _isOnWall makes
        // the next air jump a wall jump, and JumpRLA re-enables the second jump and keeps
        // highSpeed at 0.
        if (isJumping && mRig.velocity.y <= 0 && DetectionJump2())
        {
            _isOnWall = true;
            isJumpMaxPoint = true;
            PlayerAnim("JumpRLA");
            isJumpMaxPoint = false;
            isJumping = false;
            isSilt = false;
        }
        else if (highSpeed==0)
        {
            // The push is restored only while still rising and when the short facing ray finds no
            // Ground or Wall ahead.
            if (mRig.velocity.y >= 0&&!DetectionJump())
            {
                highSpeed = 1;
                
            }
        }
        
        
        // The horizontal speed is replaced each step by Walk.speed × highSpeed in the jump
        // direction, with y kept.
        if (pJumpDirection==PlayerJumpDir.Left)
        {
            moveVelocity.x=-Walk.speed  * Time.deltaTime*highSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity =moveVelocity;
        }
        else if (pJumpDirection==PlayerJumpDir.Right)
        {
            moveVelocity.x = Walk.speed  * Time.deltaTime*highSpeed;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;
        }
    }

    private void Swing()
    {
        // Pins the player 1 unit below the swing's "point" child, keeping its own z. Gravity is
        // skipped because _isRope is set, and a jump clears that flag through PlayerAnim("Jump").
        swingPos.x = climbTarget.position.x;
        swingPos.y = climbTarget.position.y - 1f;
        swingPos.z = transform.position.z;
        transform.position = swingPos;
        
    }

    private void HighJump()
    {
        // Same handling as Jump, but the horizontal speed is scaled by 0.8: speed 400 at 0.02 s
        // gives 6.4.
        jumpTime += Time.deltaTime;
        if (isJumping && DetectionJump2())
        {
            highSpeed = 0;
        }

        if (isJumping && mRig.velocity.y <= 0 && DetectionJump2())
        {
            _isOnWall = true;
            isJumpMaxPoint = true;
            PlayerAnim("JumpRLA");
            isJumpMaxPoint = false;
            isJumping = false;
            isSilt = false;
        }
        else if (highSpeed==0)
        {
            if (mRig.velocity.y >= 0&&!DetectionJump())
            {
                highSpeed = 1;
                
            }
        }
        
        
        if (pJumpDirection==PlayerJumpDir.Left)
        {
            moveVelocity.x=-Walk.speed  * Time.deltaTime * highSpeed*0.8f;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity =moveVelocity;

        }
        else if (pJumpDirection==PlayerJumpDir.Right)
        {
            moveVelocity.x = Walk.speed  * Time.deltaTime*highSpeed*0.8f;
            moveVelocity.y = mRig.velocity.y;
            mRig.velocity = moveVelocity;

        }
    }

    private void Climbing()
    {
       
        if (climbTarget!=null)
        {
            // The speed is constant while climbing. Within 1 unit of the rope's top child the rope
            // is released, facing is reapplied from pDirection, and 0.7 × jumpSpeed is added
            // upward in the Jump state.
            mRig.velocity = Vector3.up * Air.RopeUp * Time.deltaTime;
            if (Vector3.Distance(transform.position, climbTarget.position) < 1)
            {
               
                _isRope = false;
                SameDir();
                PlayerAnim("RopeUpB");
                pPlayerState = PlayerState.Jump;
                mRig.velocity += Vector3.up * Walk.jumpSpeed*0.7f;
            }
        }
    }

    private void ChangeJumpDir()
    {   
        // Flips the jump direction and facing; the None direction is left unchanged.
        if (pJumpDirection==PlayerJumpDir.Right)
        {
            SameDir("Left");
        }
        else if (pJumpDirection == PlayerJumpDir.Left)
        {
            SameDir("Right");
        }
    }

    private void SameDir(string index="",int dir=1)
    {
        // An empty index reapplies the current pDirection to the jump direction, scale and camera.
        // "Right" and "Left" set both directions; other strings change nothing. dir other than 1
        // keeps the current scale, which the rope triggers use to turn the camera without
        // mirroring the model. The x scale sign mirrors the model: +1.5 right, -1.5 left.
        if (index==string.Empty)
        {
            if (pDirection==PlayerDirection.Right)
            {
                pJumpDirection = PlayerJumpDir.Right;
                transform.localScale=Vector3.one*1.5f;       
                CameraManger.Instance.FollowDir(1);
            }
            else if (pDirection==PlayerDirection.Left)
            {
                pJumpDirection = PlayerJumpDir.Left;
                transform.localScale=new Vector3(-1.5f,1.5f,1.5f);
                CameraManger.Instance.FollowDir(2);
            }
            
        }
        else if (index=="Right")
        {
            pJumpDirection = PlayerJumpDir.Right;
            pDirection = PlayerDirection.Right;
            CameraManger.Instance.FollowDir(1);
            if (dir==1)
            {
                transform.localScale=Vector3.one*1.5f;       
            }
        }
        else if (index=="Left")
        {
            pJumpDirection = PlayerJumpDir.Left;
            pDirection = PlayerDirection.Left;
            CameraManger.Instance.FollowDir(2);
            if (dir==1)
            {
                transform.localScale=new Vector3(-1.5f,1.5f,1.5f);
            }
        }
        
    }
    
    private void applyGravity()
    {
       
        if (!_isRope)
        {
            // Subtracts a fixed amount per physics step, not scaled by time. For example, Gravity
            // 0.5 at a 0.02 s step adds 25 units/s of fall each second. It is skipped while on a
            // rope.
            mRig.velocity -= new Vector3(0, Air.Gravity, 0);
        }
        

    }

    public void ClimbState(Transform climbObj)
    {
        // Repeating the current target is ignored so the slide is not restarted. Otherwise the
        // player starts RopeDown with gravity off and a small push of 30 × step along the rope's
        // negative right axis.
        if (climbTarget==climbObj)
        {
            return;
        }
        _isClimbing = true;
        climbTarget = climbObj.transform;
        pPlayerState = PlayerState.RopeDown;
        _isRope = true;
        PlayerAnim("RopeDownA");
        mRig.velocity = Vector3.zero;
        mRig.velocity -= climbTarget.right * Time.deltaTime * 30;
    }
    private void applyJump()
    {
       
        // Needs a pending request and either ground contact or an unused second jump.
        if (!_jumpInput)
        {
            return;
        }

        if (!_isGround && !_canSecondJump)
        {
            return;
        }
        
        
        
        SEHAudioManager.Instance.PlayAudio("jump", false, true, AudioType.Sound);

        //跳跃方向重置
        SameDir();

        highSpeed = 1;
        
        isJumping = true;


        if (!_isGround && _canSecondJump)
        {
            //二段跳
            if (_isSha)
            {
                return;
            }
            // Zeroing the velocity first makes an air jump's height independent of how fast the
            // player was falling.
            mRig.velocity = Vector3.zero;
            _canSecondJump = false;
            // From a wall or a side ground latch the direction reverses and jumpTime restarts.
            if (_isOnWall||_isOnWallGround)
            {
                jumpTime = 0;
                ChangeJumpDir();
            }
            if (_isOnWall)
            {
                
                // A wall jump uses the full jumpSpeed; a plain air jump uses jumpSecondSpeed.
                mRig.velocity += Vector3.up * Walk.jumpSpeed;
                _isOnWall = false;
                if (jumpTime<0.25f)
                {
                    
                    PlayerAnim("Jump");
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
        {
            //第一段跳
            if (DetectionJump2())
            {
                highSpeed = 0;
                
            }
            PlayerAnim("Jump");
            if (_isSha)
            {
                // Inside Sha the jump is scaled by shaJumpSpeed.
                mRig.velocity += Vector3.up * Walk.jumpSpeed*Walk.shaJumpSpeed;
            }
            else
            {
                mRig.velocity += Vector3.up * Walk.jumpSpeed;
            }
            
        }
        // Every jump that gets this far ends airborne in the Jump state with the side block
        // cleared, so PlayerBox must report a block again.
        pPlayerState = PlayerState.Jump;
        _isGround = false;
        _isOnWallGround = false;
        _isOnWall = false;
        rbox.isBlocked = false;
    }

    private void OnCollisionEnter(Collision other)
    {
        // Contacts before StartMove are ignored.
        if (!_GameStart)
        {
            return;
        }
        if (other.gameObject.tag == "Hua")
        {
            
            pPlayerState = PlayerState.Run;
            // The player faces right only when the Hua object's yaw is exactly 180, and left
            // otherwise. Running speed is boosted by 1.8.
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

        if (other.gameObject.tag == "Ground" )
        {
          

            // Landing counts only when the downward rays find a Ground collider below; a side hit
            // falls through to the else branch.
            if (DetectionGround()||(DetectionGround()&&mAnim.GetCurrentAnimatorStateInfo(0).IsName("JumpRightA")))
            {
                // Applies a turn that the delayed dir coroutine deferred because the player was
                // airborne.
                if (_isFang)
                {
                    pDirection = correntDirection;
                    SameDir();
                    _isFang = false;
                    
                }
                _isGround = true;
                _canSecondJump = true;
                // Landing straight after a wall latch while still blocked reverses direction, so
                // the run heads away from the wall.
                if (highSpeed == 0&&_isOnWall&&DetectionJump2())
                {
                    
                    ChangeJumpDir();
                    highSpeed = 1;
                }
                
                _isOnWall = false;
                isJumping = false;
                if (huaSpeed!=1)
                {
                    huaSpeed = 1;
                }
                pPlayerState = PlayerState.Run;
                JianCheDir();
            }
            else if(isJumping)
            {
                // Hitting Ground from the side while falling, with nothing within 2 units above,
                // is treated like a wall: the player can wall jump and keeps the second jump if
                // not standing.
                if (mRig.velocity.y > 0)
                {
                    return;
                }
                RaycastHit hit;
                if (!Physics.Raycast(transform.position, Vector3.up, out hit, 2f))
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
        
        // This also runs after the Ground branch, so a Ground contact while blocked sideways, or
        // any Wall tag, sets _isOnWall. Only when nothing is below does it put the player into the
        // airborne wall state.
        if (( DetectionJump2()||other.gameObject.tag=="Wall"))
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

    //碰撞信息
    private void OnTriggerEnter(Collider other)
    {
        //通常的绳子
        if (other.tag=="RopeRight"||other.tag=="RopeLeft")
        {
            // For RopeRight and RopeLeft, when not already on a rope: the trigger that owns the
            // current climbTarget (its parent) is ignored. The rope's rigidbody gets a small push
            // and the second jump is refilled.
            if (!_isRope)
            {
                if (climbTarget!=null)
                {
                    if (other.gameObject==climbTarget.parent.gameObject)
                    {
                        return;
                    }
                }

                if (other.GetComponent<Rigidbody>() != null)
                {
                    other.GetComponent<Rigidbody>().velocity= Vector3.right+Vector3.up;
                }

                _canSecondJump = true;
                climbAutoJump = false;

            }
            if (other.transform.parent.name=="Long-Rope-L"||other.transform.parent.name=="Long-Rope-R")
            {
                climbAutoJump = true;
            }
            
            
            if (other.gameObject.tag=="RopeRight")
            {   
                // Passing 0 updates the directions and camera without mirroring the model.
                SameDir("Right",0);
            }
            else
            {
                SameDir("Left",0);
            }
            
            // Child 0 of the rope is the top point Climbing stops at.
            climbTarget = other.transform.GetChild(0);

            
            // Snaps the player's x to the rope, keeping its height and depth.
            Vector3 a = other.transform.position;
            a.y = transform.position.y;
            a.z = transform.position.z;
            transform.position = a;
            pPlayerState = PlayerState.ClimbRopeUp;
            _isRope = true;
            PlayerAnim("RopeUpA");
            mRig.velocity = Vector3.zero;
        }
        //向下的绳子
        else if (other.tag == "RopeDown")
        {
            if (climbTarget!=null)
            {
                // Ignored when this trigger is already the climbTarget.
                if (other.gameObject==climbTarget.gameObject)
                {
                    return;
                }
            }
            if (other.name=="RopeDownRight")
            {
                SameDir("Right");
            }
            else
            {
                SameDir("Left");
            }
            
            Vector3 a=other.transform.position;
            a.y = transform.position.y;
            a.z = transform.position.z;
            transform.position = a;
            // _isRope is not set here, but the ClimbRopeDown handler overwrites the velocity after
            // gravity on every step.
            pPlayerState = PlayerState.ClimbRopeDown;
            PlayerAnim("RopeDown2");
        }
        //弹簧垫
        else if (other.tag=="TanHuang")
        {
            
            // The TanHuang launch starts from rest straight up at tanhuangSpeed, with no second
            // jump, and uses HighJump's slower horizontal speed. Facing returns to
            // correntDirection.
            isJumping = true;
            _canSecondJump = false;
            _isGround = false;
            PlayerAnim("Jump");
            pPlayerState = PlayerState.HighJump;
            mRig.velocity = Vector3.zero;
            mRig.velocity += Vector3.up * Walk.tanhuangSpeed;
            
           
            pDirection = correntDirection;
            SameDir();
        }
        //绳索
        else if (other.tag=="Swing")
        {
            // Ignored while on any rope or when re-entering the swing that owns the current point.
            // One air jump is allowed to leave the swing.
            if (_isRope)
            {
                return;
            }
            if (climbTarget!=null)
            {
                if (other.gameObject==climbTarget.parent.gameObject)
                {
                    return;
                }
            }
            PlayerAnim("Swing");
            climbTarget = other.transform.Find("point");
            _isRope = true;
            mRig.velocity = Vector3.zero;
            pPlayerState = PlayerState.Swing;
            _canSecondJump = true;
            
            pDirection = correntDirection;
            SameDir();

        }

        else if (other.name == "DirRight")
        {
            // Only records the wanted direction; the turn happens after the next Ground landing,
            // through JianCheDir.
            correntDirection = PlayerDirection.Right;
        }
        else if (other.name == "DirLeft")
        {
            correntDirection = PlayerDirection.Left;
        }
        else if (other.tag=="HuaDown")
        {
            // Adds a single downward kick of 10 on entry.
            mRig.velocity += Vector3.down * 10;
        }
        else if (other.tag=="Sha")
        {
            SEHAudioManager.Instance.PlayAudio("intowater", false, true, AudioType.Sound);
        }
        
    }

    private void OnTriggerStay(Collider other)
    {
        // Reapplied every physics step while inside Sha, so the slow multipliers win over any
        // reset. Leaving clears only _isSha; huaSpeed returns to 1 at the next Ground landing.
        if (other.tag=="Sha")
        {
            _isSha = true;
            huaSpeed = Walk.shaSpeed;
            highSpeed = Walk.shaJumpSpeed;
        }            
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag=="Sha")
        { 
            _isSha = false;  
        }
    }

    void JianCheDir()
    {
        PlayerAnim("Run");
        // A turn toward correntDirection is delayed by 0.3 s.
        if (pDirection!=correntDirection)
        {
            StartCoroutine(dir());
        }
    }

    IEnumerator dir()
    {   
        yield return new WaitForSeconds(0.3f);
        // If the player has left the ground by then, _isFang defers the turn to the next landing.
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
    //播放动画     
    public void PlayerAnim(string str)
    {
        // A Jump plays from the start at once (Silt in Sha, Jump1 otherwise), clears the rope
        // flags so gravity resumes, and returns without a crossfade.
        if (str=="Jump")
        {
            _isClimbing = false;
            _isRope = false;
            if (_isSha)
            {
              mAnim.Play("Silt",0,0);
            }
            else
            {
                mAnim.Play("Jump1",0,0);
            }
            Effect.effect_Run.SetActive(false);
            return;
        }

        if (str=="JumpRLA")
        {
            // Recursion crossfades JumpRightA and hides the effect. Back here the effect is shown
            // and highSpeed zeroed, and the code then also crossfades "JumpRLA".
            _canSecondJump = true;
            PlayerAnim("JumpRightA");
            Effect.effect_Run.SetActive(true);
            highSpeed = 0;
        }
        else if (str=="RopeUpB")
        {   
            _isRope = false;
        }   
        else if (str=="Run"||str=="DownA1")
        {
            Effect.effect_Run.SetActive(true);
            // Clearing climbTarget lets the same rope be grabbed again.
            climbTarget = null;
        }
        else
        {
            Effect.effect_Run.SetActive(false);
        }
        // The crossfade lasts 0.3 of the target state's normalized length.
        mAnim.CrossFade(str,0.3f);
    }

    //检测地面
    private bool DetectionGround()
    {
        
        RaycastHit[] dnhits;
        if (pDirection==PlayerDirection.Right)
        {
            // The ray starts 0.5 above the position and reaches 1.3 below it; only colliders
            // tagged Ground count, not Wall.
            dnhits = Physics.RaycastAll(transform.position + (Vector3.up * 0.5f)  ,
            Vector3.down  , 1.8f);
        }
        else
        {
            dnhits = Physics.RaycastAll(transform.position  + (Vector3.up * 0.5f),
            Vector3.down  , 1.8f);
        }
        
        for (int i = 0; i < dnhits.Length; i++)
        {
            if (dnhits[i].collider.tag == "Ground")
            {
                return true;
            }
        }

        return false;
    }
    //检测左右障碍物
    private bool DetectionJump()
    {
        if (pDirection==PlayerDirection.Right)
        {
            // A 0.5-unit ray from the centre in the facing direction, matching Ground or Wall.
            RaycastHit[] dnhits = Physics.RaycastAll(transform.position ,
                Vector3.right  , 0.5f);
            for (int i = 0; i < dnhits.Length; i++)
            {
                if (dnhits[i].collider.tag == "Ground"||dnhits[i].collider.tag == "Wall")
                {
                    return true;
                }
            }
        }
        else if (pDirection==PlayerDirection.Left)
        {
            RaycastHit[] dnhits = Physics.RaycastAll(transform.position ,
                Vector3.left , 0.5f);
            for (int i = 0; i < dnhits.Length; i++)
            {
                if (dnhits[i].collider.tag == "Ground"||dnhits[i].collider.tag == "Wall")
                {
                    return true;
                }
            }
        }
       
        return false;
    }
    //检测左右滑铲物体
    private bool DetectionJump2()
    {
        // Reads the flag kept by PlayerBox; applyJump clears it on every jump.
        return rbox.isBlocked;
    }

    public void WinGame()
    {
        // Stops play, switches the camera to mode 3, and tweens its field of view to 30 over 1 s
        // with DOTween. It turns the model to 90° yaw with positive scale, then shows the panel
        // after a delay.
        SEHAudioManager.Instance.PlayAudio("win", false, true, AudioType.Sound);
        CameraManger.Instance.FollowDir(3);
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Victory");
        Camera camera = CameraManger.Instance.pCamera;
        DOTween.To(() => camera.fieldOfView,
            x => camera.fieldOfView = x, 30, 1);

        transform.localRotation= Quaternion.Euler(0, 90, 0);
        transform.localScale=Vector3.one*1.5f;
        
        StartCoroutine(victory());
    }

    public void LoseGame()
    {
        // Same stop as WinGame without the zoom or the turn.
        SEHAudioManager.Instance.PlayAudio("win", false, true, AudioType.Sound);
        CameraManger.Instance.FollowDir(3);
        _GameStart = false;
        pPlayerState = PlayerState.Idle;
        mRig.velocity = Vector3.zero;
        PlayerAnim("Victory");

        StartCoroutine(victory());
    }
    
    
    
    IEnumerator victory()
    {
        // WaitForSeconds uses scaled time, so the panel waits for 2 game seconds.
        yield return new WaitForSeconds(2);
        UIManage.Instance.GetPanel("VicPanel").Show();
    }

    IEnumerator Lose()
    {
        yield return new WaitForSeconds(2);
        UIManage.Instance.GetPanel("VicPanel").Show();
    }
}
