/*
 * Caches this object's PlayerMonoAI as pMotor at Start for callers such as RunCollider. On
 * reaching a Finish trigger, it looks up and caches GamePanel once.
 */
using UnityEngine;

public class motoAI : MonoBehaviour {
    public PlayerMonoAI pMotor;


    private GamePanel mGamePanel;
    // Use this for initialization
    void Start () {
        pMotor = this.GetComponent<PlayerMonoAI>();
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Finish")
        {
            if (mGamePanel == null)
            {
                mGamePanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
            }
        }
    }
}
