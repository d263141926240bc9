/*
 * A simple keyboard-driven player. A starts movement, B reapplies the gravity setting and Space
 * pushes the rigidbody upward. Every frame PState moves the transform along its local right
 * according to pStatus, and once started, collisions tagged Wall, Ground or Hua switch that
 * status.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class PlayerM : MonoBehaviour
{
    public float speed;
    public float JumpHight;
    public Rigidbody mRig;
    private bool isGameStart;
    public PlayerStatus pStatus;
    public enum PlayerStatus
    {
        Idle,
        Move,
        Jump,
        Hang,
        Hua
    }

    /// <summary>
    /// Written into the global Physics.gravity as its y component on Start and on the B key, so it
    /// affects every rigidbody in the scene; a negative value pulls downward.
    /// </summary>
    public float zhongli;

    void Start()
    {
        mRig = GetComponent<Rigidbody>();
        Physics.gravity = new Vector3(0,zhongli,0);
    }
  
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            pStatus = PlayerStatus.Move;
            isGameStart = true;
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            Physics.gravity = new Vector3(0, zhongli, 0);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (pStatus == PlayerStatus.Hang)
            {
                // Leaving Hang zeroes the velocity before switching to Jump, so a push off a wall
                // starts from rest instead of adding to the current motion.
                mRig.velocity = Vector3.zero;
                pStatus = PlayerStatus.Jump;
            }
          
            // The force is scaled by the physics step, so the push is the same at any frame rate.
            mRig.AddForce(Vector3.up * JumpHight * Time.fixedDeltaTime);
        }
      
        PState();
    }

    private void PState()
    {
        switch (pStatus)
        {
            case PlayerStatus.Idle:
                break;
            case PlayerStatus.Move:
                // Lerp(a, a + d, t) gives a + d*t for t in 0..1, so this moves speed × deltaTime
                // per frame. For example, speed 5 at deltaTime 0.02 moves 0.1 units, about speed
                // units per second.
                transform.position = Vector3.Lerp(transform.position,
                    transform.position + transform.right * speed, Time.deltaTime);
                break;
            case PlayerStatus.Jump:
                transform.position = Vector3.Lerp(transform.position,
                    transform.position + transform.right * speed, Time.deltaTime);
              
                break;
            case PlayerStatus.Hang:
                
                break;
            case PlayerStatus.Hua:
                // Same step as Move with three times the speed.
                transform.position = Vector3.Lerp(transform.position,
                    transform.position + transform.right * speed*3, Time.deltaTime);
                break;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!isGameStart)
        {
            // Collisions before the A key are ignored, so touching the ground at spawn does not
            // set a status.
            return;
        }
        if (other.gameObject.tag=="Wall")
        {
            pStatus = PlayerStatus.Hang;
            // Turning 180° about y reverses transform.right, so Move and Jump then carry the
            // player back the other way.
            transform.eulerAngles += Vector3.up * 180;
        }
        else if (other.gameObject.tag=="Ground")
        {
            pStatus = PlayerStatus.Move;
        }
        else if (other.gameObject.tag=="Hua")
        {
         
            pStatus = PlayerStatus.Hua;
          
        }
        else if (other.gameObject.tag=="Jump")
        {
            
        }
    }

    private void OnCollisionExit(Collision other)
    {
        
    }
}
