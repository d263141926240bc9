/*
 * Each frame, unless the manager's isChallenge flag is set, stores in Dis this object's distance
 * to the target object at index MaxDisId, using x and y only; z is ignored.
 */
using UnityEngine;
public class Dis : MonoBehaviour
{
	public int i;
}
public class DisRecord : MonoBehaviour {
    public float Dis;
    public int Id;
	
	// Update is called once per frame
	void Update () {
        if (!SehPlayerMangen.Instance.isChallenge)
        {
            this.Dis = Mathf.Sqrt(square(SehPlayerMangen.Instance.TagetObj[SehPlayerMangen.Instance.MaxDisId].transform.position.x, transform.position.x, SehPlayerMangen.Instance.TagetObj[SehPlayerMangen.Instance.MaxDisId].transform.position.y, transform.position.y));
        }
	}

    private float square(float x1, float x2, float y1, float y2)
    {
        // Returns the squared distance; Update takes the square root.
        float dis = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
        return dis;
    }


}
