/*
 * Fills a loading bar in two halves and then hands off to the main panel. Show resets both fill
 * values and starts the coroutines. ILoadLevel raises the target to 50 after one frame, and Update
 * moves the shown value up by one per frame toward the target. Once the shown value reaches 50,
 * ILoadRes prewarms the object pool, instantiates three manager prefabs and raises the target to
 * 100. At 100, Update shows MainPanel and hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 加载picturePanel的脚本(资源管理，)
/// </summary>
public class LoadingPanel : UIBase
{
    private Image m_imageProgress;       // 滑动进度条

	private float m_fFillAmount = 0;		// 全部填充要使用的值
	private float m_fCurFillAmount = 0;	// 当前的值

	public RectTransform m_tankRT;
    public Text loadingText;
    public LoadingPanel()
    {
    }

    public override void Init()
    {
        base.Init();

        m_imageProgress = transform.Find("ImageProgress/1").GetComponent<Image>();
    }

    public override void Show()
    {
        base.Show();

        m_fCurFillAmount = 0.0f;
        m_fFillAmount = 0.0f;
        StartCoroutine(ILoadLevel());
        StartCoroutine(ILoadRes());
        StartCoroutine(ILoadPlayer());

        if (PlayerData.Instance.pOffLineTime == null)
        {
            PlayerData.Instance.pOffLineTime = System.DateTime.Now.ToString();
        }
        List<string> panelname = new List<string>()
        {
            "MainPanel"
        };
        StartCoroutine(UIManage.Instance.ILoadResPanel(panelname));
       
    }



	private IEnumerator ILoadPlayer()
	{
		while (true)
		{
			// Only waits until the shown value reaches 70 and then ends; it changes no state.
			if (m_fCurFillAmount >= 70)
			{
				yield break;
			}

			yield return 0;
		}
	}

    private IEnumerator ILoadRes()
	{
		while (true)
		{
			if (m_fCurFillAmount >= 50)
			{
                ObjectPool.GetInstance().PrestrainObj();

                Object.Instantiate(Resources.Load<GameObject>("UI/CameraManger"));
                Object.Instantiate(Resources.Load<GameObject>("UI/UICommunicator"));
                Object.Instantiate(Resources.Load<GameObject>("UI/SceneManager"));
                AddFillAmount(50);
                yield break;
			}

			yield return 0;
        }
	}

	private IEnumerator ILoadLevel()
	{

		yield return 0;
		AddFillAmount(50);
        ZALTARIOAudioManager.Instance.AdvanceResLoad();
    }

	//赋值进度条
	private void SetFillAmount(float _value)
	{
		m_fFillAmount = _value;
	}

	// 增加值
	public void AddFillAmount(float _value)
	{
		
		m_fFillAmount += _value;
    }

	public override void Hide()
	{
		base.Hide();
	}

	private void Update()
	{
		if (m_fCurFillAmount < m_fFillAmount)
		{
			// Progress is counted in frames, not time: after the first frame it takes 50 frames to
			// reach 50, and another 50 after ILoadRes adds its share.
			m_fCurFillAmount++;
		}
		m_imageProgress.fillAmount = m_fCurFillAmount / 100;
        loadingText.text = m_fCurFillAmount.ToString() + "%";
        if(m_fCurFillAmount>=100)
        {
            UIManage.Instance.GetPanel("MainPanel").Show();
            Hide();
        }
    }
}
