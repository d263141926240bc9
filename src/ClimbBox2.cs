/*
 * Same Climb-tag trigger as ClimbBox, but it forwards to a PlayerMonoAI instead.
 */
using UnityEngine;

public class ClimbBox2 : MonoBehaviour {

    public PlayerMonoAI playerMotor;
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Climb") {
            playerMotor.ClimbState(other.transform);
        }
    }
}
