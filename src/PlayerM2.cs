/*
 * Forwards Space presses and left mouse clicks to the PlayerMotor on the same object; the motor
 * ignores them until its game has started.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerM2 : MonoBehaviour
{
    public PlayerMotor pMotor;
    
    private GamePanel mGamePanel;
    void Start()
    {
        pMotor = GetComponent<PlayerMotor>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            pMotor.InputJump();
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            pMotor.InputJump();
        }
    }
}
