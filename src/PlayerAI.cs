/*
 * Moves the character along its local forward axis each frame while the manager's CanRun flag is
 * set, with Dir flipping the direction when a wall is hit. A jump starts when the manager's isJump
 * flag is set, either by the J key or from outside. Each jump adds upward velocity for JumpTimer
 * seconds and then downward velocity until a Ground trigger is entered. Trigger tags change the
 * speed, animation, jump lift and rigidbody state, and most of these changes are undone by a later
 * trigger. setStatus sends a status to the helper methods. CurAIstatus only records ground versus
 * airborne, and the wall handler reads it.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerAI : MonoBehaviour {
	/// <summary>
	/// JumpNum is the upward velocity added per frame while rising. mJumpNum is the working copy,
	/// which sand swaps for ShaHightNum.
	/// </summary>
	[Tooltip("跳跃高度")]
	public float JumpNum = 10.0f;
	/// <summary>
	/// DownNum is added downward every frame once the rising phase ends. isJump is cleared only on
	/// entering Ground, so the fall keeps speeding up until landing.
	/// </summary>
	public float DownNum = 10.0f;
	private bool isDown = true;
	/// <summary>
	/// JumpTimer is the length of the rising phase in seconds. mJumpTimer counts it down and is
	/// reset by JumpAI and on landing.
	/// </summary>
	private float JumpTimer = 0.25f;
	private float mJumpNum;
	private float mJumpTimer;
	/// <summary>
	/// Dir is +1 or -1. It scales forward motion and sets the sign of the local z scale that
	/// mirrors the model.
	/// </summary>
	private int Dir = 1;
	[Tooltip("运动速度")]
	public int Speed = 5;
	private bool isJump;
	/// <summary>
	/// JumpTime counts jumps since the last reset. It picks the Jump1 or Jump2 animation and limits
	/// how many jumps get a fresh rising phase.
	/// </summary>
	private int JumpTime = 0;
    [Tooltip("下滑速度")]
    public int climbDownNum = 10;
    [Tooltip("向上爬速度")]
    public int climbUpNum = 350;
    [Tooltip("滑绳速度")]
    public int climbNum = 10;
    [Tooltip("弹簧高度")]
    public int StringNum = 800;
    [Tooltip("加速度")]
    public int addSpeed = 50;
    [Tooltip("沙池速度")]
    public int ShaSpeed = 1;
    [Tooltip("沙池跳跃高度")]
    public int ShaHightNum = 200;
    [Tooltip("滑梯速度")]
    public int HuaSpeed = 20;
    /// <summary>
    /// mSpeed is the forward speed Update uses. Trigger handlers and states overwrite it, and
    /// Ground restores it to Speed.
    /// </summary>
    private int mSpeed;
    private string AnimName;
    /// <summary>
    /// isRun makes the Run animation start only once, on the first frame CanRun is true.
    /// </summary>
    private bool isRun = true;
    private AIstatus CurAIstatus = AIstatus.normal;
    // Use this for initialization
    void Awake () {
		mSpeed = Speed;
		mJumpNum = JumpNum;
		mJumpTimer = JumpTimer;
		SetAnim("Idle");
	}

    /// <summary>
    /// Several statuses have no case body. SpringAI re-enters here with normal, which resets
    /// mSpeed.
    /// </summary>
    private void setStatus(AIstatus aiStatus)
    {
        switch (aiStatus)
        {
            case AIstatus.jump:
                // JumpTime is read before JumpAI increments it: 0 plays Jump1, 1 plays Jump2, and
                // later jumps keep the current animation.
                if(JumpTime == 0)
                {
                    SetAnim("Jump1");
                }else if(JumpTime == 1)
                {
                    SetAnim("Jump2");
                }
                JumpAI();
                mSpeed = Speed;
                break;
            case AIstatus.down:
                break;
            case AIstatus.slide:
                mSpeed = HuaSpeed;
                break;
            case AIstatus.climbUp:
                UpAI();
                break;
            case AIstatus.climbDown:
                DownAI(climbDownNum);
                break;
            case AIstatus.climb:
                ClimbAI();
                break;
            case AIstatus.swimming:
                break;
            case AIstatus.spring:
                SpringAI();
                break;
            case AIstatus.bar:
                break;
            case AIstatus.swing:
                break;
            case AIstatus.accelerate:
                break;
            case AIstatus.sediment:
                break;
            case AIstatus.normal:
                mSpeed = Speed;
                break;
        }
    }

    private void SetAnim(string animName)
    {
        AnimName = animName;
        this.transform.GetComponent<Animator>().Play(AnimName);
    }

    private void JumpAI()
    {
        // This leaves the kinematic mode set by add() and zeroes the rigidbody velocity, so each
        // jump starts from rest.
        this.transform.GetComponent<Rigidbody>().isKinematic = false;
        this.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        JumpTime++;
        // Only the first two jumps restart the rising phase. A third jump before landing keeps the
        // expired timer, so it only applies the downward pull.
        if (JumpTime <= 2)
        {
            mJumpTimer = JumpTimer;
        }
    }

    /// <summary>
    /// DownAI clears the jump count, stops forward motion and applies a one-call downward force of
    /// num.
    /// </summary>
    private void DownAI(int num)
    {
        JumpTime = 0;
        this.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        mSpeed = 0;
        this.transform.GetComponent<Rigidbody>().AddForce(-Vector3.up * num);
    }
    /// <summary>
    /// UpAI stops forward motion until the rope trigger is left, then pushes up with climbUpNum.
    /// </summary>
    private void UpAI()
    {
        this.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        mSpeed = 0;
        this.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * climbUpNum);
    }
    private void ClimbAI()
    {
        BoolJump(SehPlayerMangen.Instance.isClimb);
    }
    private void SwingAI()
    {
        BoolJump(SehPlayerMangen.Instance.isSwing);
    }
    /// <summary>
    /// A kinematic rigidbody ignores forces and gravity, so inside an add trigger the character
    /// moves only by Translate at addSpeed.
    /// </summary>
    private void add()
    {
        this.transform.GetComponent<Rigidbody>().isKinematic = true;
        mSpeed = addSpeed;
    }
    private void SpringAI()
    {
        setStatus(AIstatus.normal);
        this.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * StringNum);
    }
    /// <summary>
    /// BoolJump resets the jump count, so a jump taken while climbing or swinging plays Jump1.
    /// </summary>
    private void BoolJump(bool isJump)
    {
        JumpTime = 0;
        if (SehPlayerMangen.Instance.isJump)
        {
            setStatus(AIstatus.jump);
            isJump = false;
        }
    }

	private void OnTriggerEnter(Collider other)
	{
        if(other.tag == "Ground")
        {
            // Landing resets the status, velocity, speed, jump count, rising-phase timer and the
            // per-frame jump forces.
            CurAIstatus = AIstatus.normal;
            this.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            mSpeed = Speed;
            JumpTime = 0;
            if (SehPlayerMangen.Instance.CanRun)
            {
                SetAnim("Run");
            }
            isJump = false;
            mJumpTimer = JumpTimer;
        }else if(other.tag == "Wall")
        {
            // The direction flips on every wall hit. Only when airborne does the character also
            // play DownLeft and get pushed down.
            Dir = -Dir;
            if(CurAIstatus == AIstatus.jump)
            {
                SetAnim("DownLeft");
                DownAI(100);
            }
        }else if(other.tag == "ClimbUp")
        {
            SetAnim("RopeUpA");
            UpAI();
        }else if(other.tag == "ClimbDown")
        {
            SetAnim("RopeDown");
            DownAI(climbDownNum);
        }else if(other.tag == "add")
        {
            add();
        }else if(other.tag == "Sha")
        {
            // Sand slows the character and changes the jump lift. These are restored only by a
            // shaOut trigger, not by leaving Sha.
            mSpeed = ShaSpeed;
            mJumpNum = ShaHightNum;
        }else if(other.tag == "shaOut")
        {
            mSpeed = Speed;
            mJumpNum = JumpNum;
        }else if(other.tag == "TanHuang")
        {
            SetAnim("Jump1");
            SpringAI();
        }else if(other.tag == "Hua")
        {
            SetAnim("DownA1");
        } else if (other.tag == "Swing")
        {
            SetAnim("Swing");
        }
    }

	private void OnTriggerExit(Collider other)
	{
        if (other.tag == "add")
        {
            mSpeed = Speed;
            this.transform.GetComponent<Rigidbody>().isKinematic = false;
        }
        else if(other.tag == "ClimbDown" || other.tag == "ClimbUp")
        {
            mSpeed = Speed;
        }else if(other.tag == "Ground")
        {
            // Leaving the ground by any means counts as airborne for the wall handler.
            CurAIstatus = AIstatus.jump;
        }
        else if (other.tag == "Hua")
        {
            SetAnim("DownB1");
        }
    }

    // Update is called once per frame
    void Update () {
        if(SehPlayerMangen.Instance.CanRun)
        {
            if (isRun)
            {
                SetAnim("Run");
                isRun = false;
            }
            // For example, with Speed 5 and Dir -1 at 60 fps, the character moves about -0.083
            // units per frame.
            this.transform.Translate(Vector3.forward * Time.deltaTime * mSpeed * Dir);
            this.transform.localScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, Dir * Mathf.Abs(this.transform.localScale.z));

            // A adds a second step in the same direction, doubling the speed. D steps the opposite
            // way, cancelling the automatic motion.
            if (Input.GetKey(KeyCode.A))
            {
                this.transform.Translate(Vector3.forward * Time.deltaTime * mSpeed * Dir);
            }
            if (Input.GetKey(KeyCode.D))
            {
                this.transform.Translate(Vector3.forward * Time.deltaTime * mSpeed * Dir * -1);
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                SehPlayerMangen.Instance.isJump = true;
            }
            // The flag is consumed in the same frame, so one key press or external request starts
            // exactly one jump.
            if (SehPlayerMangen.Instance.isJump)
            {
                isJump = true;
                setStatus(AIstatus.jump);
                SehPlayerMangen.Instance.isJump = false;
            }

            if (isJump)
            {
                // For the first JumpTimer seconds, mJumpNum is added to upward velocity every
                // frame, then DownNum downward. At 60 fps, 0.25 s is about 15 frames, or about 150
                // units/s of lift. The result depends on frame rate.
                mJumpTimer -= Time.deltaTime;
                if (mJumpTimer >= 0)
                {
                    this.transform.GetComponent<Rigidbody>().velocity += Vector3.up * mJumpNum;
                }
                else
                {
                    this.transform.GetComponent<Rigidbody>().velocity += Vector3.down * DownNum;
                }
            }

            // While climbing or swinging, JumpTime is reset every frame, so the next jump plays
            // Jump1.
            if(SehPlayerMangen.Instance.isClimb)
            {
                ClimbAI();
            }
            if (SehPlayerMangen.Instance.isSwing)
            {
                SwingAI();
            }
        }
    }

    private enum AIstatus
    {
        jump,//跳跃
        down,//下落
        slide,//滑行
        climbUp,//上爬
        climbDown,//下爬
        climb,//攀爬
        swimming,//游泳
        spring,//弹簧
        bar,//杠杆
        swing,//摆
        accelerate,//加速（水路）
        sediment,//沉（沙子）
        normal,//正常
        wall,//墙壁
    }
}
