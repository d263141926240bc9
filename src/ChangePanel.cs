/*
 * Builds and runs the character selection screen. In Awake it clones one ChangeItem per entry in
 * ChangeData.RoleStatus and shows the selected role's model. It shows the buy button only while
 * that role is locked. RoleList, ChangeList and BuyRole are static so that ChangeItem entries can
 * preview a role and toggle the buy button directly. The buy button spends coins on
 * ZaltarioPlayerMangen.Instance.CurRoleid, unlocks that role and selects it, and the back button
 * returns to MainPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;

public class ChangePanel : UIBase
{
    public static GameObject RoleList;
    private GameObject ChangeObj;
    public static List<ChangeItem> ChangeList = new List<ChangeItem>();
    public static UIButton BuyRole;
    private UIButton adBtn;
    private UIButton BackBtn;
    
    private Text CoinNum;
    void Awake()
    {
        BackBtn = transform.Find("Back").GetComponent<UIButton>();
        BackBtn.OnBindEventClick(Click);
        CoinNum = transform.Find("CoinBg/Text").GetComponent<Text>();
        BuyRole = transform.Find("BuyBtn").GetComponent<UIButton>();
        BuyRole.OnBindEventClick(Click);
        // RoleList must be found before ChangeRole runs further down in Awake, since ChangeRole
        // reads the static field.
        RoleList = transform.Find("RoleList").gameObject;
        ChangeObj = transform.Find("ClothList/Image").gameObject;
        // The template stays hidden, and only the clones made in InitchangeItem are shown.
        ChangeObj.SetActive(false);
        InitchangeItem();
        CoinNum.text = PlayerData.Instance.CoinNum.ToString();
        ChangeRole(PlayerData.Instance.RoleId);
        if (PlayerData.Instance.RoleLock[PlayerData.Instance.RoleId] == 1)
        {
            BuyRole.gameObject.SetActive(false);
        }
        else
        {
            BuyRole.gameObject.SetActive(true);
        }
        adBtn= transform.Find("ADBtn").GetComponent<UIButton>();
        adBtn.OnBindEventClick(Click);
    }
    private void Update()
    {
        // The coin text is refreshed every frame, so coin changes made outside this panel still
        // appear.
        CoinNum.text = PlayerData.Instance.CoinNum.ToString();
    }

    private void Click(GameObject go)
    {
        if (go == BuyRole.gameObject)
        {
            // Only a role whose RoleLock is 0 can be bought. If IsEnought fails, nothing is spent
            // and the screen stays as it is.
            if(PlayerData.Instance.RoleLock[ZaltarioPlayerMangen.Instance.CurRoleid] == 0)
            {
                if (PlayerData.Instance.IsEnought(ChangeData.RoleCoinNum[ZaltarioPlayerMangen.Instance.CurRoleid]))
                {
                    PlayerData.Instance.reductCoin(ChangeData.RoleCoinNum[ZaltarioPlayerMangen.Instance.CurRoleid]);
                    // The unlock call receives the role id plus one, so buying role 2 calls
                    // SetRoleUnLock(3).
                    PlayerData.Instance.SetRoleUnLock(ZaltarioPlayerMangen.Instance.CurRoleid + 1);
                    PlayerData.Instance.RoleId = ZaltarioPlayerMangen.Instance.CurRoleid;
                    // All entries are refreshed because the new RoleId changes which entry shows
                    // as in use, and the bought entry no longer shows a price.
                    for (int i = 0; i < ChangeData.RoleStatus.Count(); i++)
                    {
                        ChangeList[i].UseTextChange();
                        ChangeList[i].initItem(i);
                    }
                    BuyRole.gameObject.SetActive(false);
                    CoinNum.text = PlayerData.Instance.CoinNum.ToString();
                }
                
            }
        }
        else if (go == BackBtn.gameObject)
        {
            UIManage.Instance.GetPanel("MainPanel").Show();
            Hide();
        }else if (go == adBtn.gameObject)
        {
            SingletonNoMono<SystemCaller>.Instance.DisplayADNotify("1");
        }
        
    }
    /// <summary>
    /// Shows only the child model at index Roleid. It assumes RoleList has a child per character.
    /// </summary>
    public static void ChangeRole(int Roleid)
    {
        // A Roleid outside 0 to count minus one leaves every model hidden.
        for (int i = 0; i < ChangeData.RoleStatus.Count(); i++)
        {
            if (Roleid == i)
            {
                RoleList.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                RoleList.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    private void InitchangeItem()
    {
        ChangeItem mChangeitem = null;
        GameObject item = null;
        for (int i = 0; i < ChangeData.RoleStatus.Count(); i++)
        {
            // Each clone is parented beside the template and gets role id i, so a ChangeList index
            // equals its role id, which ChangeItem.Click depends on.
            item = Instantiate(ChangeObj, ChangeObj.transform.parent);
            item.name = "Item" + i;
            mChangeitem = item.transform.AddGetComponent<ChangeItem>();
            // Clones copy the template's inactive state, so each one must be activated explicitly.
            mChangeitem.gameObject.SetActive(true);
            mChangeitem.initItem(i);
            ChangeList.Add(mChangeitem);
        }
    }
}
