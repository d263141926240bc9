/*
 * Renders one row of the race ranking every frame from its Rankid and the racer name that
 * GamePanel writes into playerName. It highlights the local player's row and marks the last place.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    private int Dis;
    public string playerName;
    public int Rankid;
    private Text NameTxt;
    public int nameId;
    void Awake()
    {
        NameTxt= transform.Find("Text").GetComponent<Text>();
    }

    public void setID(int rankId)
    {
        Rankid = rankId;
    }
    private void Update()
    {
        string name= Rankid+"."+playerName;
        if(playerName=="Player"+PlayerData.Instance.RoleId)
        {
            // While this row holds the local player, GameRank is kept equal to its Rankid.
            ZaltarioPlayerMangen.Instance.GameRank = Rankid;
            transform.GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/GamePanel/mz_2");
            NameTxt.text = "<color=#000000>" + Rankid + ".Player</color>";
        }
        else
        {
            transform.GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/GamePanel/mz_1");
            NameTxt.text = "<color=#ffffff>" + name + "</color>";
        }
        
        //排名第三个，取消当前顺序的痕迹
        if(Rankid==3&& ZaltarioPlayerMangen.Instance.CurClcrNum>=1)
        {
            transform.GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/GamePanel/mz");
        }
        
        // Child 1 is shown on the row whose Rankid equals the racer count. With three racers that
        // is rank 3, and after one racer is removed it is rank 2. The rank 1 row's child is left
        // as it is.
        if(Rankid==ZaltarioPlayerMangen.Instance.AIList.Count)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(1).GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/GamePanel/kl");
        }else if(Rankid!=1)
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
