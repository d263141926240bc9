/*
 * Unlocks one entry of the challenge list and, when it is clicked, opens and initialises the game
 * panel, starts that level in challenge mode and hides the challenge and main panels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战列表的一格：没解锁时盖着Lock，initItem后可以点开这一关的挑战
/// </summary>
public class ChallengeItem : MonoBehaviour
{
    public Text PlayerTime;//这一关保存的用时
    private int mLevel;

    /// <summary>
    /// id从0开始，对应第id+1关
    /// </summary>
    public void initItem(int id)
    {
        // Id 0 becomes level 1, and id 9 becomes level 10.
        mLevel = id + 1;
        transform.Find("Lock").gameObject.SetActive(false);
        transform.GetComponent<UIButton>().OnBindEventClick(Click);
    }

    private void Click(GameObject go)
    {
        UIManage.Instance.GetPanel("GamePanel").Show();
        UIManage.Instance.GetPanel("GamePanel").Init();
        //初始化挑战关卡
        SceneManager.Instance.mLevelManager.InitLevel(mLevel, true);
        UIManage.Instance.GetPanel("ChallengePanel").Hide();
        UIManage.Instance.GetPanel("MainPanel").Hide();
    }
}
