/*
 * Trigger component that counts Finish crossings in quanNum and updates shared progress on the
 * player manager singleton from colliders tagged "tag". It also sets isBlocked while it overlaps
 * Ground or Wall. Only ID 1 reports crossings to the game panel. At two crossings ID 1 calls
 * FinishWin and any other ID calls FinishLose.
 */
using UnityEngine;

public class PlayerBox : MonoBehaviour {
    public bool isBlocked;
    public int quanNum;

    private GamePanel mGamePanel;
    public int ID;
    void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag == "Finish")
        {
            quanNum++;

            // The panel is looked up on the first Finish hit and cached; GetPanel creates it if it
            // is not loaded yet.
            if (mGamePanel == null)
            {
                mGamePanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");

            }

            if (ID == 1)
            {
                mGamePanel.FinishQuan(quanNum);
            }

            if (quanNum >= 2 && ID == 1)
            {
                mGamePanel.FinishWin();

            }
            else if (quanNum >= 2)
            {
                mGamePanel.FinishLose();

            }


        }
        else if (other.gameObject.tag == "tag")
        {
            // Raises the shared lead count to this box's count; a box behind the lead (e.g.
            // quanNum 0 while CurClcrNum is 1) fails the next check and its markers are ignored.
            if (quanNum > ZaltarioPlayerMangen.Instance.CurClcrNum)
            {
                 ZaltarioPlayerMangen.Instance.CurClcrNum =quanNum;
            }

            if (quanNum >= ZaltarioPlayerMangen.Instance.CurClcrNum)
            {
                

                if (ZaltarioPlayerMangen.Instance.MaxDisId <= other.gameObject.GetComponent<Dis>().i)
                {
                    ZaltarioPlayerMangen.Instance.MaxDisId = other.gameObject.GetComponent<Dis>().i;
                    

                }
                // Reaching the last marker index of TagetObj (e.g. index 4 with 5 entries) sets
                // MaxDisId back to 0.
                if (other.gameObject.GetComponent<Dis>().i >= ZaltarioPlayerMangen.Instance.TagetObj.Count - 1)
                {

                    ZaltarioPlayerMangen.Instance.MaxDisId = 0;
                    
                }

            }

          
          
            
        } 
      

    }


    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "Ground"|| other.gameObject.tag == "Wall") {
            isBlocked = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Ground"||other.gameObject.tag=="Wall") {
            isBlocked = false;
        }

    }

}
