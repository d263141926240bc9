/*
 * Result panel shown after a round. Init finds its buttons and texts by fixed child paths and
 * binds them all to ButtonClick, which tells buttons apart by their GameObject. ShowPanel fills
 * either the challenge view with stored times, or the normal view with win or lose, advancing and
 * unlocking levels on a win and adding coins by GameRank. Next and Main may first request an ad
 * notification; ADCallBack1 and ADCallBack2 do the restart or the return to the main panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VicPanel : UIBase
{
    private UIButton btnNext;
    private UIButton btnMain;
    private UIButton btnAgain;


    GameObject winPanel;
    GameObject losePanel;


    GameObject GoObj;
    GameObject ChallengeObj;

    GameObject PlayerList; //排行榜
    Text ChallengeTxt;
    Text PlayerTxt;
    Text BPlayerTxt;
    Text Reward;

    public override void Init()
    {
        base.Init();

      
        Reward = transform.Find("BG/Go/Reward/Text").GetComponent<Text>();

        // Again, Next and Main fire on pointer down, while Back and Angin are bound to click.
        btnAgain = transform.Find("BG/Go/LosePanel/BtnAgain").GetComponent<UIButton>();
        btnAgain.OnBindEventDown(ButtonClick);

        btnNext = transform.Find("BG/Go/WinPanel/BtnNext").GetComponent<UIButton>();
        btnNext.OnBindEventDown(ButtonClick);

        btnMain = transform.Find("BG/Go/BtnList/BtnMain").GetComponent<UIButton>();
        btnMain.OnBindEventDown(ButtonClick);

        winPanel = transform.Find("BG/Go/WinPanel").gameObject;
        losePanel = transform.Find("BG/Go/LosePanel").gameObject;

        GoObj = transform.Find("BG/Go").gameObject;

        PlayerList = transform.Find("BG/Go/playerList").gameObject;
        ChallengeTxt = transform.Find("BG/Challenge/ChallengeTime/Text").GetComponent<Text>();
        PlayerTxt= transform.Find("BG/Challenge/PlayerTime/Text").GetComponent<Text>();


        BPlayerTxt = transform.Find("BG/Challenge/ChallengeB/Text").GetComponent<Text>();


        ChallengeObj = transform.Find("BG/Challenge").gameObject;

        BackBtn = transform.Find("BG/Challenge/Back").GetComponent<UIButton>();
        BackBtn.OnBindEventClick(ButtonClick);

        AnginBtn = transform.Find("BG/Challenge/Angin").GetComponent<UIButton>();
        AnginBtn.OnBindEventClick(ButtonClick);
    }

    /// <summary>
    /// 排行
    /// </summary>
    public void Ranking(List<string> Name)
    {
        // Row i's second child holds the name Text; PlayerList needs at least as many rows as
        // names or GetChild throws.
        for (int i = 0; i < Name.Count; i++)
        {
            PlayerList.transform.GetChild(i).GetChild(1).GetComponent<Text>().text=Name[i];
        }
    }
    UIButton BackBtn;
    UIButton AnginBtn;
    void ButtonClick(GameObject go)
    {
        if (go == btnNext.gameObject)
        {

            // An ad is requested only when AD() returns 1 and pLevel is above 2; otherwise the
            // restart runs at once through ADCallBack1.
            if (SingletonNoMono<SystemCaller>.Instance.AD() == 1 && PlayerData.Instance.pLevel > 2)
            {
                SingletonNoMono<SystemCaller>.Instance.DisplayADNotify("2");
            }
            else
            {
                ADCallBack1();

            }



        }
        else if (go == btnMain.gameObject || go == BackBtn.gameObject)
        {
            // The panel hides before the ad check, so both branches leave it hidden.
            this.Hide();

            if (SingletonNoMono<SystemCaller>.Instance.AD() == 1 && PlayerData.Instance.pLevel > 2)
            {
                SingletonNoMono<SystemCaller>.Instance.DisplayADNotify("3");
            }
            else
            {
                ADCallBack2();

            }
        }
        else if (go == btnAgain.gameObject || go == AnginBtn.gameObject)
        {
            // Same steps as ADCallBack1: rebuild the level for the current pLevel and mode, then
            // Hide, Show and Init the GamePanel, then hide this panel.
            SceneManager.Instance.mLevelManager.InitLevel(PlayerData.Instance.pLevel,ZaltarioPlayerMangen.Instance.isChallenge);
            UIManage.Instance.GetPanel("GamePanel").Hide();
            UIManage.Instance.GetPanel("GamePanel").Show();
            UIManage.Instance.GetPanel("GamePanel").Init();
            Hide();
        }
    }

    public void ShowPanel(int index,float Challenge)
    {
        if (ZaltarioPlayerMangen.Instance.isChallenge)  //判断是否猜时间模式
        {
                 

                // The given time is stored at ChallengeLevel - 1 and saved before display, so
                // ChallengeLevel counts from 1; PlayerTxt and BPlayerTxt both show that stored
                // time.
                PlayerData.Instance.PlayerTime[ZaltarioPlayerMangen.Instance.ChallengeLevel - 1] = Challenge;
                PlayerData.Instance.Save();
                ChallengeObj.SetActive(true);
                GoObj.SetActive(false);

                


                ChallengeTxt.text = LevelData.ChallengeTime[ZaltarioPlayerMangen.Instance.ChallengeLevel-1].ToString();
                PlayerTxt.text = PlayerData.Instance.PlayerTime[ZaltarioPlayerMangen.Instance.ChallengeLevel - 1].ToString();
                BPlayerTxt.text= PlayerData.Instance.PlayerTime[ZaltarioPlayerMangen.Instance.ChallengeLevel - 1].ToString();
        }
        else
        {
            ChallengeObj.SetActive(false);
            GoObj.SetActive(true);

            // index 1 means a win; any other value shows the lose panel.
            if (index == 1)
            {
                this.Show();
                // pLevel is raised before unlocking, so the next level is unlocked; the last
                // level stays the current one.
                if (PlayerData.Instance.pLevel < PlayerData.Instance.LevelLock.Count)
                {
                    PlayerData.Instance.pLevel++;   //增加关卡
                }

                // E.g. with 10 LevelLock entries and pLevel 3, pLevel becomes 4 and
                // setLevelUnLock(3) is called; at pLevel 10 it stays 10 and setLevelUnLock(9) runs
                // again.
                if (PlayerData.Instance.pLevel - 1 < PlayerData.Instance.LevelLock.Count)
                {
                    PlayerData.Instance.setLevelUnLock(PlayerData.Instance.pLevel - 1); //解锁新关卡
                }

                winPanel.SetActive(true);
                losePanel.SetActive(false);

            }
            else
            {
                this.Show();

                winPanel.SetActive(false);
                losePanel.SetActive(true);
            }
        }
       

        //获得奖励
        if (!ZaltarioPlayerMangen.Instance.isChallenge)
        {
            // Outside challenge mode, ranks 1, 2 and 3 give 100, 50 and 10 coins and set the
            // Reward text to match; any other rank adds nothing and leaves the text as it was.
            if (ZaltarioPlayerMangen.Instance.GameRank == 1)
            {
                //金币
                PlayerData.Instance.AddCoin(100);
                Reward.text = "100";

            }
            else if (ZaltarioPlayerMangen.Instance.GameRank == 2)
            {
                //金币
                PlayerData.Instance.AddCoin(50);
                Reward.text = "50";
            }
            else if (ZaltarioPlayerMangen.Instance.GameRank ==3 )
            {
                //金币
                PlayerData.Instance.AddCoin(10);
                Reward.text = "10";
            }
        }

    }




    /// <summary>
    /// Restarts the current level in the current mode, resets the GamePanel and hides this panel;
    /// runs directly when no ad is shown.
    /// </summary>
    public void ADCallBack1()
    {


        SceneManager.Instance.mLevelManager.InitLevel(PlayerData.Instance.pLevel, ZaltarioPlayerMangen.Instance.isChallenge);
        UIManage.Instance.GetPanel("GamePanel").Hide();
        UIManage.Instance.GetPanel("GamePanel").Show();
        UIManage.Instance.GetPanel("GamePanel").Init();
        Hide();
    }

    /// <summary>
    /// Return path to the main screen, run directly by Main or Back when no ad is shown.
    /// </summary>
    public void ADCallBack2()
    {
        //关闭对象池对象
        ObjectPool.GetInstance().RecycleAllObj();

        //打开主界面
        UIManage.Instance.GetPanel("MainPanel").Show();
        Hide();


    }
}
