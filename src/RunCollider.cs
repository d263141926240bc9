/*
 * When an AI-tagged collider enters, it makes that motor jump with a chance of range percent,
 * since Random.Range(1, 101) gives 1 to 100.
 */
using UnityEngine;

public class RunCollider : MonoBehaviour
{
    public int range;
    public bool isAI;

	// Update is called once per frame
	void Update () {

	}

	private void OnTriggerEnter(Collider other)
	{
        if (other.tag == "AI")
        {
            int num = Random.Range(1, 101);
            if(num <= range)
            {
                other.GetComponent<motoAI>().pMotor.InputJump();
            }
        }
	}
}
