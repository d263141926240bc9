/*
 * Drives the main menu. Init looks up the child widgets, binds every button's press to ButtonClick
 * and shows the sound icon that matches PlayerData.pSound. ButtonClick picks its branch by
 * comparing the pressed GameObject with each button: it opens the challenge, game or clothes
 * panel, toggles sound, or steps the chosen level. Update rewrites the level and coin texts from
 * PlayerData every frame, so those texts mirror the stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : UIBase
{
    Text CoinTxt;
    UIButton btnClothes;
    UIButton btnStart;
    UIButton btnChallenge;

    private UIButton btnSound;//音效

    GameObject soundOpen;//开启
    GameObject soundClose;//关闭

    Text textCoin;//金币
    Text textLevel;//关卡

    UIButton btn1;
    UIButton btn2;

    ChallengePanel mChallengePanel;
    public MainPanel()
    {

    }

    public override void Init()
    {
        base.Init();
        CoinTxt = transform.Find("ImaCoin/TextCoin").GetComponent<Text>();
        btnClothes = transform.Find("BtnClothes").GetComponent<UIButton>();
        btnClothes.OnBindEventDown(ButtonClick);
        btnStart = transform.Find("BtnStart").GetComponent<UIButton>();
        btnStart.OnBindEventDown(ButtonClick);
        btnChallenge = transform.Find("BtnChallenge").GetComponent<UIButton>();
        btnChallenge.OnBindEventDown(ButtonClick);
        btnSound = transform.Find("BtnSound").GetComponent<UIButton>();
        btnSound.OnBindEventDown(ButtonClick);

        textLevel = transform.Find("ImaLevel/TextLevel").GetComponent<Text>();

        btn1 = transform.Find("1").GetComponent<UIButton>();
        btn1.OnBindEventDown(ButtonClick);
        btn2 = transform.Find("2").GetComponent<UIButton>();
        btn2.OnBindEventDown(ButtonClick);

        soundOpen = transform.Find("BtnSound/open").gameObject;
        soundClose = transform.Find("BtnSound/close").gameObject;
        if (PlayerData.Instance.pSound == 1)
        {
            soundOpen.SetActive(true);
            soundClose.SetActive(false);
        }
        else
        {
            soundOpen.SetActive(false);
            soundClose.SetActive(true);
        }
    }
    public override void Show()
    {
        ZALTARIOAudioManager.Instance.PlayAudio("bgm", true, true, AudioType.BgMusic);
        base.Show();
    }
    private void ButtonClick(GameObject go)
    {
        if (go == btnChallenge.gameObject)
        {
            UIManage.Instance.GetPanel("ChallengePanel").Show();

            mChallengePanel =(ChallengePanel)UIManage.Instance.GetPanel("ChallengePanel");

            // LevelLock and PlayerTime are read at the same index as challengeItem, so both need
            // at least challengeItem.Count entries. Only items whose LevelLock entry is 1 get
            // their time text and an initItem call.
            for (int i = 0; i < mChallengePanel.challengeItem.Count; i++)
            {
                if (PlayerData.Instance.LevelLock[i] == 1)
                {
                    mChallengePanel.challengeItem[i].PlayerTime.text = PlayerData.Instance.PlayerTime[i].ToString();
                    mChallengePanel.challengeItem[i].initItem(i);
                }
            }
        }
        else if (go == btnStart.gameObject)
        {
            // GamePanel is shown before its Init runs, and the level is built from pLevel with
            // false as the challenge flag before this panel hides.
            UIManage.Instance.GetPanel("GamePanel").Show();
            UIManage.Instance.GetPanel("GamePanel").Init();
            //初始化关卡
            SceneManager.Instance.mLevelManager.InitLevel(PlayerData.Instance.pLevel, false);
            Hide();
        }
        else if (go == btnClothes.gameObject)
        {
            UIManage.Instance.GetPanel("ChangePanel").Show();
            Hide();
        }
        else if(go== btnSound.gameObject)
        {
            //开关声音
            if (PlayerData.Instance.pSound == 1)
            {
                // pSound (1 or 0) and pMusic are kept in step; turning sound off also stops the
                // background track, and turning it on restarts bgm.
                soundOpen.SetActive(false);
                soundClose.SetActive(true);
                PlayerData.Instance.pSound = 0;
                PlayerData.Instance.pMusic = false;

                ZALTARIOAudioManager.Instance.StopBackground();
            }
            else
            {
                soundOpen.SetActive(true);
                soundClose.SetActive(false);
                PlayerData.Instance.pSound = 1;
                PlayerData.Instance.pMusic = true;
                ZALTARIOAudioManager.Instance.PlayAudio("bgm", true, true, AudioType.BgMusic);
            }
        }
        else if(go== btn1.gameObject)
        {
            // The level text steps between 1 and 10. Update copies pLevel into it each frame, so
            // it matches pLevel when a click arrives; for example "3" parses to 3, becomes 4, and
            // 4 is written to both the text and pLevel. The bounds are exact string matches.
            if (textLevel.text == "10")
            {
                return;
            }
            int mGetLvlTxt = int.Parse(textLevel.text);
            mGetLvlTxt++;
            textLevel.text = mGetLvlTxt.ToString();
            PlayerData.Instance.pLevel = mGetLvlTxt;
        }
        else if(go== btn2.gameObject)
        {
            if (textLevel.text == "1")
            {
                return;
            }
            int mGetLvlTxt = int.Parse(textLevel.text);
            mGetLvlTxt--;
            textLevel.text = mGetLvlTxt.ToString();
            PlayerData.Instance.pLevel = mGetLvlTxt;
        }
    }
    void Update()
    {
        // Runs every frame, so a change to pLevel or CoinNum made elsewhere shows up here without
        // any refresh call.
        textLevel.text = PlayerData.Instance.pLevel.ToString();
        CoinTxt.text = PlayerData.Instance.CoinNum.ToString();
    }

}
