/*
 * Trigger that forwards any collider tagged Climb to playerMotor.ClimbState, passing that
 * collider's transform.
 */
using UnityEngine;

public class ClimbBox : MonoBehaviour {

    public PlayerMotor playerMotor;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Climb") {
            playerMotor.ClimbState(other.transform);
        }
    }
}
