/*
 * Drives one entry in the character selection list. Each entry shows a role's portrait and,
 * depending on PlayerData, either a use or in-use label or a coin price. Clicking an entry
 * previews that role through ChangePanel's static members. It then selects the role if it is
 * owned, or reveals the buy button if not. Finally it refreshes every entry, so only the selected
 * one shows as in use.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChangeItem : MonoBehaviour
{
    private Image RoleImg;
    private int ChangeRoleid;
    private Text UseTxt;
    private UIButton Btn;
    private GameObject CoinNum;
    void Awake()
    {
        

        // These child lookups run once in Awake, and initItem and UseTextChange rely on them, so
        // the object must have CoinNum, Btn, Image and Text children.
        CoinNum = transform.Find("CoinNum").gameObject;
        Btn = transform.Find("Btn").GetComponent<UIButton>();
        Btn.OnBindEventClick(Click);
        RoleImg = transform.Find("Image").GetComponent<Image>();
        UseTxt = transform.Find("Text").GetComponent<Text>();
    }

    public void initItem(int id)
    {
        ChangeRoleid = id;
        UseTextChange();
        // The portrait path uses id plus one, so role id 0 loads Image/ChangePanel/1.
        RoleImg.sprite = RCUILogic.GetSprite("Image/ChangePanel/" + (id+1));
    }

    /// <summary>
    /// 改变角色
    /// </summary>
    public void UseTextChange()
    {
        // A RoleLock value of 1 counts as owned. Any other value hides the label and shows the
        // price from ChangeData.RoleCoinNum.
        if (PlayerData.Instance.RoleLock[ChangeRoleid] == 1)
        {
            CoinNum.SetActive(false);
            UseTxt.gameObject.SetActive(true);
            if (ChangeRoleid == PlayerData.Instance.RoleId)
            {
                UseTxt.text = "正在使用";
                transform.GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/ChangePanel/hs_1");
            }
            else
            {
                UseTxt.text = "使用";
                transform.GetComponent<Image>().sprite = RCUILogic.GetSprite("Image/ChangePanel/hs");
            }
        }
        else
        {
            CoinNum.SetActive(true);
            UseTxt.gameObject.SetActive(false);
            CoinNum.transform.GetChild(1).GetComponent<Text>().text = ChangeData.RoleCoinNum[ChangeRoleid].ToString();
        }
    }
    private void Click(GameObject go)
    {
        ChangePanel.ChangeRole(ChangeRoleid);
        if (PlayerData.Instance.RoleLock[ChangeRoleid] == 1)
        {
            PlayerData.Instance.RoleId = ChangeRoleid;
            ChangePanel.BuyRole.gameObject.SetActive(false);
        }
        else
        {
            ChangePanel.BuyRole.gameObject.SetActive(true);
        }
        // CurRoleid is set even for a locked role, because ChangePanel's buy button reads it to
        // decide which role to purchase.
        ZaltarioPlayerMangen.Instance.CurRoleid = ChangeRoleid;
        // Every entry is refreshed, not just this one, because a new RoleId moves the in-use label
        // and background off the previously selected entry. This assumes ChangeList holds one
        // entry per RoleStatus element, in role order.
        for (int i = 0; i < ChangeData.RoleStatus.Count(); i++)
        {
            ChangePanel.ChangeList[i].UseTextChange();
        }

    }

}
