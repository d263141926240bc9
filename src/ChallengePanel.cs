/*
 * Lists the challenge levels; Init wires the Back button so that clicking it shows the main panel
 * and hides this one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挑战模式的关卡列表，每关一个ChallengeItem
/// </summary>
public class ChallengePanel : UIBase
{
    public List<ChallengeItem> challengeItem = new List<ChallengeItem>();
    private UIButton BackBtn;

    public override void Init()
    {
        base.Init();
        BackBtn = transform.Find("Back").GetComponent<UIButton>();
        BackBtn.OnBindEventClick(Click);
    }

    private void Click(GameObject go)
    {
        // The handler receives the clicked object, so it compares it with the Back button.
        if (go == BackBtn.gameObject)
        {
            UIManage.Instance.GetPanel("MainPanel").Show();
            Hide();
        }
    }
}
