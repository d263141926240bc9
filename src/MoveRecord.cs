using UnityEngine;

/// <summary>
/// Empty Start and Update. It holds no state and does nothing per frame.
/// </summary>
public class MoveRecord : MonoBehaviour {
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
