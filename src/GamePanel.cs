/*
 * Runs the race HUD. Show restores time scale and starts a countdown coroutine that zooms the
 * camera, pops the ImaStartAnim images and then releases the player and AI racers. Every 0.1 s,
 * FixedUpdate reorders ZaltarioPlayerMangen.Instance.AIList by each racer's DisRecord.Dis and
 * writes the names into three RankItem rows. In normal mode it eliminates the racer at index 2
 * once CurClcrNum reaches 1. In challenge mode the rank rows are hidden and an elapsed timer is
 * shown against LevelData.ChallengeTime instead. FinishWin and FinishLose pass the ranking and
 * elapsed time to VicPanel and stop the remaining AI racers.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePanel : UIBase
{
    private float ChallengeTimer;
    private bool StartChallengeTimer;
    private List<int> IdList=new List<int>();
    private UIButton btnPause;

    public GameObject[] ImaStartAnim;
    private Text textQuan;
    private bool isBreak=true;
    public GameObject effect_victory;

    private VicPanel mVicPanel;
    private GameObject RankObj;

    private GameObject ChallengeObj;
    private Text ChallengeTimerTxt;
    private Text PlayerTimerTxt;
    public override void Init()
	{
		base.Init();

		btnPause = transform.Find("BtnPause").GetComponent<UIButton>();
		btnPause.OnBindEventDown (ButtonClick);

        textQuan = transform.Find("Quan/Text").GetComponent<Text>();

        // VicPanel is fetched once here, and Ranking and both finish methods use this cached
        // reference.
        mVicPanel= (VicPanel)UIManage.Instance.GetPanel("VicPanel");

        // Num1 is the row template. It stays hidden and is cloned by initRankItem.
        RankObj = transform.Find("RankingPanel/Num1").gameObject;
        RankObj.SetActive(false);
        ChallengeObj = transform.Find("Challenge").gameObject;
        ChallengeTimerTxt = transform.Find("Challenge/ChallengeTimer/Text").GetComponent<Text>();
        PlayerTimerTxt = transform.Find("Challenge/PlayTimer/Text").GetComponent<Text>();

        // Rank rows are rebuilt only outside challenge mode, since FixedUpdate hides them during a
        // challenge.
        if (!ZaltarioPlayerMangen.Instance.isChallenge)
        {
            if(RankList!=null)
            {
                for (int i = 0; i < RankList.Count; i++)
                {
                    Destroy(RankList[i].gameObject);
                }
                RankList.Clear();
            }
            
            initRankItem();
        }
        
        // Per-race state is reset here so the single elimination guarded by isBreak can fire again
        // and CurClcrNum starts from zero.
        DisList.Clear();
        isBreak = true;
        ZaltarioPlayerMangen.Instance.CurClcrNum = 0;
    }
    List<string> Dis = new List<string>();
    //排名列表
    private List<RankItem> RankList = new List<RankItem>();
    private void initRankItem()
    {
        for (int i = 0; i < RankList.Count; i++)
        {
            Destroy(RankList[i].gameObject);
        }
        RankList.Clear();
        RankItem mRankItem = null;
        GameObject item = null;
        // Exactly three rows are made, with Rankid 1 to 3. FixedUpdate writes one racer name per
        // row, so it expects no more than three racers.
        for (int i = 0; i < 3; i++)
        {
            item = Instantiate(RankObj, RankObj.transform.parent);
            item.name = "Item" + i;
            mRankItem = item.transform.AddGetComponent<RankItem>();
            mRankItem.gameObject.SetActive(true);
            RankList.Add(mRankItem);
            RankList[i].setID(i+1);
        }
    }

    public override void Show()
    {
        // The pause button sets timeScale to 0, and restoring it is required because the
        // countdown's WaitForSeconds and FixedUpdate do not advance while it is 0.
        if(Time.timeScale==0)
        {
            Time.timeScale = 1;
        }
        ZALTARIOAudioManager.Instance.StopBackground();
        // Same "n / 2" format that FinishQuan writes later.
        textQuan.text = "0 / 2";
        base.Show();
        StartGameAnim();
        CameraManger.Instance.SetFollow(true);
        effect_victory.SetActive(false);

        SingletonNoMono<SystemCaller>.Instance.DisplayBannerNotify("1001");
    }

    public override void Hide()
    {
        base.Hide();
        ZaltarioPlayerMangen.Instance.CanRun = false;
    }

    private void ButtonClick(GameObject go)
    {
        if (go == btnPause.gameObject)
        {
            // Freezing time stops FixedUpdate, so ranking and the challenge timer halt while
            // PausePanel is open.
            Time.timeScale = 0;
            UIManage.Instance.GetPanel("PausePanel").Show();
            // The ad panel and the DisplayChaPingNotify call run only when HideChaPingNotify
            // returns 1.
            if(SingletonNoMono<SystemCaller>.Instance.HideChaPingNotify() == 1)
            {
                UIManage.Instance.GetPanel("ADPanel").Show();
                SingletonNoMono<SystemCaller>.Instance.DisplayChaPingNotify("101");
            }
                
        }
    }
    public void StartGameAnim()
    {
        StartCoroutine(IEStartAnim());
	}

    IEnumerator IEStartAnim()
    {
        // Keeping this false until the racers are released makes FixedUpdate hold ChallengeTimer
        // at 0 through the countdown.
        StartChallengeTimer = false;
        PlayerTimerTxt.text = "0";
        Camera camera = CameraManger.Instance.pCamera;
        camera.transform.parent.position = new Vector3(0, 3.2f, -15.87f);
        camera.fieldOfView = 90;
        yield return new WaitForSeconds(1);
        // The tween runs alongside the loop below rather than being awaited, and eases the field
        // of view from 90 to 60 over 2 s.
        DOTween.To(() => camera.fieldOfView, x => camera.fieldOfView = x, 60, 2f);
        // Each image scales up over 0.3 s and is then hidden. With three images, racers start 1 +
        // 3 × 0.3 = 1.9 s after the coroutine begins.
        for (int i = 0; i < ImaStartAnim.Length; i++)
        {
            
            ImaStartAnim[i].transform.localScale = Vector3.zero;
            ImaStartAnim[i].SetActive(true);
            ImaStartAnim[i].transform.DOScale(1, 0.3f);
            yield return new WaitForSeconds(0.3f);
            ImaStartAnim[i].SetActive(false);
        }
        ZaltarioPlayerMangen.Instance.CanRun = true;
        for (int i = 0; i < ZaltarioPlayerMangen.Instance.AIList.Count; i++)
        {
            // Only the entry named Player plus the selected RoleId uses PlayerMotor, and every
            // other entry is driven through PlayerMonoAI.
            if (ZaltarioPlayerMangen.Instance.AIList[i].name == "Player" + PlayerData.Instance.RoleId)
            {
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMotor>().PlayerAnim("Run");
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMotor>().StartMove();
            }
            else
            {
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMonoAI>().PlayerAnim("Run");
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMonoAI>().StartMove();
            }
        }
        StartChallengeTimer = true;
    }
    private void FixedUpdate()
    {
        for (int i = 0; i < ZaltarioPlayerMangen.Instance.AIList.Count; i++)
        {
            // After Sort, index 0 holds the smallest Dis, so that racer's name goes into the row
            // with Rankid 1.
            RankList[i].playerName = ZaltarioPlayerMangen.Instance.AIList[i].name;
        }
        if (ZaltarioPlayerMangen.Instance.isChallenge)
        {
            ChallengeTimerTxt.text = LevelData.ChallengeTime[PlayerData.Instance.pLevel - 1].ToString();
            if (StartChallengeTimer)
            {
                // The shown value is read before this step's delta is added, so it trails the
                // timer by one fixed step.
                PlayerTimerTxt.text = ChallengeTimer.ToString();
                ChallengeTimer += Time.deltaTime;
            }
            else
            {
                ChallengeTimer = 0;
            }
            
            ChallengeObj.SetActive(true);
            RankObj.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ChallengeObj.SetActive(false);
            RankObj.transform.parent.gameObject.SetActive(true);
        }
        
        if (!ZaltarioPlayerMangen.Instance.isChallenge)
        {
            // isBreak limits this to once per race. When CurClcrNum first equals 1, the racer at
            // index 2 (largest Dis after sorting) is removed, or the race is lost if that racer is
            // the player.
            if (ZaltarioPlayerMangen.Instance.CurClcrNum == 1 && isBreak)
            {
                if (ZaltarioPlayerMangen.Instance.AIList[2].name == "Player" + PlayerData.Instance.RoleId)
                {
                    FinishLose();
                }
                else
                {
                    ZaltarioPlayerMangen.Instance.AIList[2].transform.GetChild(2).gameObject.SetActive(true);
                    ZALTARIOAudioManager.Instance.PlayAudio("disappear", false, true);
                    ZaltarioPlayerMangen.Instance.AIList[2].GetComponent<PlayerMonoAI>().FinishGame();
                    // Destruction waits 0.5 s so the enabled child object stays visible that long,
                    // while the list entry is removed at once so later loops skip it.
                    Destroy(ZaltarioPlayerMangen.Instance.AIList[2], 0.5f);
                    ZaltarioPlayerMangen.Instance.AIList.RemoveAt(2);
                }
                isBreak = false;
            }

            // Inside FixedUpdate deltaTime is the fixed step, so with 0.02 s steps Sort runs about
            // every fifth step.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Sort();
                timer = 0.1f;
            }
            
        }
        
    }
    List<string> DisList = new List<string>();
    private List<GameObject> AIObj = new List<GameObject>();
    private void Sort()
    {
        // An in-place bubble sort, ascending by DisRecord.Dis. Swapping only when strictly greater
        // keeps tied racers in their current order.
        for (int i = 0; i < ZaltarioPlayerMangen.Instance.AIList.Count; i++)
        {
            for (int j = 0; j < ZaltarioPlayerMangen.Instance.AIList.Count - i - 1; j++)
            {
                if (ZaltarioPlayerMangen.Instance.AIList[j].GetComponent<DisRecord>().Dis > ZaltarioPlayerMangen.Instance.AIList[j + 1].GetComponent<DisRecord>().Dis)
                {
                    GameObject temp = ZaltarioPlayerMangen.Instance.AIList[j];
                    ZaltarioPlayerMangen.Instance.AIList[j] = ZaltarioPlayerMangen.Instance.AIList[j + 1];
                    ZaltarioPlayerMangen.Instance.AIList[j + 1] = temp;
                }
            }
        }
    }

    private float timer=0.1f;
    public void FinishQuan(int num)
    {
        textQuan.text = num+ " / 2";
    }

    private List<string> nameIdList = new List<string>();
    /// <summary>
    /// Names are collected in row order, so VicPanel receives racers from Rankid 1 downward.
    /// </summary>
    private void Ranking()
    {
        nameIdList.Clear();
        for (int i = 0; i < RankList.Count; i++)
        {
            nameIdList.Add(RankList[i].playerName);
        }
        mVicPanel.Ranking(nameIdList);
    }

    public void FinishWin()
    {
        Ranking();
        // Turning the effect off first makes it start again even if it is already active.
        effect_victory.SetActive(false);
        effect_victory.SetActive(true);
        
        CameraManger.Instance.pPlayer.GetComponent<PlayerMotor>().WinGame();
        StartChallengeTimer = false;
        // ShowPanel receives 1 for a win and 2 for a loss, together with the elapsed challenge
        // time.
        mVicPanel.ShowPanel(1, ChallengeTimer);

        for (int i = 0; i < ZaltarioPlayerMangen.Instance.AIList.Count; i++)
        {
            // The local player's entry is skipped because it is driven by PlayerMotor rather than
            // PlayerMonoAI.
            if (ZaltarioPlayerMangen.Instance.AIList[i].name != "Player" + PlayerData.Instance.RoleId)
            {
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMonoAI>().FinishGame();
            }
        }
    }

    public void FinishLose()
    {
        Ranking();
        CameraManger.Instance.pPlayer.GetComponent<PlayerMotor>().LoseGame();
        mVicPanel.ShowPanel(2, ChallengeTimer);

        for (int i = 0; i < ZaltarioPlayerMangen.Instance.AIList.Count; i++)
        {
            if (ZaltarioPlayerMangen.Instance.AIList[i].name != "Player" + PlayerData.Instance.RoleId)
            {
                ZaltarioPlayerMangen.Instance.AIList[i].GetComponent<PlayerMonoAI>().FinishGame();
            }
        }
    }
}
