/*
 * Handles the pause overlay's three buttons, which are bound to click events before base.Init
 * runs. Continue sets Time.timeScale back to 1 and hides the panel. Retry rebuilds the current
 * level with the current challenge flag, then hides, shows and re-inits GamePanel. Main menu
 * recycles all pooled objects, shows MainPanel and hides GamePanel. ADCallBack only hides the
 * panel.
 */
using UnityEngine;
using DG.Tweening;

public class PausePanel : UIBase
{
    UIButton btnCon;
    UIButton btnAgain;
    UIButton btnMain;
    public override void Init()
    {
        btnCon = transform.Find("Button/BtnCon").GetComponent<UIButton>();
        btnAgain = transform.Find("Button/BtnAgain").GetComponent<UIButton>();
        btnMain = transform.Find("Button/BtnMain").GetComponent<UIButton>();
        btnCon.OnBindEventClick(ButtonClick);
        btnAgain.OnBindEventClick(ButtonClick);
        btnMain.OnBindEventClick(ButtonClick);

        base.Init();
    }

    private void ButtonClick(GameObject go)
    {
        if (go == btnCon.gameObject)
        {
            // Only this branch writes Time.timeScale.
            Time.timeScale = 1.0f;
            Hide();
        }
        else if (go == btnAgain.gameObject)
        {
            SceneManager.Instance.mLevelManager.InitLevel(PlayerData.Instance.pLevel,ZaltarioPlayerMangen.Instance.isChallenge);
            UIManage.Instance.GetPanel("GamePanel").Hide();
            UIManage.Instance.GetPanel("GamePanel").Show();
            UIManage.Instance.GetPanel("GamePanel").Init();
            Hide();
        }
        else if (go == btnMain.gameObject)
        {
            ObjectPool.GetInstance().RecycleAllObj();
            UIManage.Instance.GetPanel("MainPanel").Show();
            UIManage.Instance.GetPanel("GamePanel").Hide();
            Hide();
        }
    }

    public void ADCallBack()
    {
        Hide();
    }
}
