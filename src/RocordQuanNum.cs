/*
 * Increments quanNum, which starts at 1, and logs each time this object collides with a
 * Finish-tagged object.
 */
using UnityEngine;

public class RocordQuanNum : MonoBehaviour
{
    public int quanNum = 1;


	private void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Finish")
		{
			Debug.Log(1);
			this.quanNum ++;
			if(this.quanNum > SehPlayerMangen.Instance.CurClcrNum)
			{
			}
		}
	}
}
