/*
 * Lazily created singleton that owns the UI camera, its first-child canvas and a name-keyed cache
 * of panel components. Panels are prefabs under Resources/UI/, either preloaded together by the
 * ILoadResPanel coroutine or created on the first GetPanel request. Both paths parent them to the
 * canvas, zero their position and size delta, call Init and cache them. ClearUI destroys every
 * cached panel and empties the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManage {
    private static UIManage mInstance = null;

    public static UIManage Instance {
        get {
            if (mInstance == null) {
                mInstance = new UIManage();
            }
            return mInstance;
        }
    }

    private Camera m_camera2D;
    private Canvas m_canvas;
    private RectTransform m_canvasRT;

    Dictionary<string, UIBase> m_dicUIBase;
    private string m_strPath = "UI/";

    public UIManage() {

     // Expects the UICamera prefab's first child to carry the Canvas; the camera and the event
     // system both survive scene loads.
     GameObject Camera2d = (GameObject.Instantiate(Resources.Load("UI/UICamera")) as GameObject);
     Camera2d.name = "UICamera";
     Camera2d.transform.position = new Vector3(0f, 100f, 0f);


      m_camera2D = Camera2d.GetComponent<Camera>();
      GameObject.DontDestroyOnLoad(m_camera2D.gameObject);
      m_dicUIBase = new Dictionary<string, UIBase>();
      m_canvas = m_camera2D.transform.GetChild(0).GetComponent<Canvas>();
      m_canvasRT = m_canvas.GetComponent<RectTransform>();

      GameObject eventSystem = (GameObject.Instantiate(Resources.Load("UI/EventSystem")) as GameObject);
      GameObject.DontDestroyOnLoad(eventSystem);

    }

    /// <summary>
    /// 获取相机
    /// </summary>
    public Camera pCamera2D {
        get {
            return m_camera2D;
        }
    }

    /// <summary>
    /// 获取画布
    /// </summary>
    public Canvas pCanvas {
        get {
            return m_canvas;
        }
    }

    /// <summary>
    /// 获取画布
    /// </summary>
    public RectTransform pCanvasRT {
        get {
            return m_canvasRT;
        }
    }

    /// <summary>
    /// 加载协同
    /// </summary>
    /// <returns></returns>
    public IEnumerator ILoadResPanel(List<string> _lstUIName) {
        ///异步加载个数
        int iFinsihCount = 0;

        // Each loaded panel adds this to the loading bar, so all panels together add 50; e.g. 4
        // names give 12.5 each.
        float fFillAmount = 50f / _lstUIName.Count;

        List<ResourceRequest> lstResourceRequest = new List<ResourceRequest>();

        for (int i = 0; i < _lstUIName.Count; i++) {
            lstResourceRequest.Add( Resources.LoadAsync(m_strPath + _lstUIName[i]));
        }

       
        // Polls once per frame until every async request reports isDone, then instantiates them in
        // list order, so index i matches the name at i.
        while (true) {
            iFinsihCount = 0;

            for (int i = 0; i < lstResourceRequest.Count; i++) {
                if (lstResourceRequest[i].isDone) {
                    iFinsihCount++;
                }
            }

            if (iFinsihCount >= lstResourceRequest.Count) {

                for (int i = 0; i < lstResourceRequest.Count; i++) {
                    GameObject gameObj = (GameObject.Instantiate(lstResourceRequest[i].asset) as GameObject);
                    gameObj.name = _lstUIName[i];

                    //对创建的UI进行位置大小处理
                    gameObj.transform.SetParent(m_canvas.transform);
                    RectTransform rt = gameObj.GetComponent<RectTransform>();
                    rt.anchoredPosition3D = Vector3.zero;
                    rt.sizeDelta = new Vector2(0, 0);
                    gameObj.transform.localScale = Vector3.one;

                    //初始化
                    UIBase uib = gameObj.GetComponent<UIBase>();
                    // Init runs before Hide and caching; a name already cached, e.g. by an earlier
                    // GetPanel, makes the Add below throw.
                    uib.Init();
                    //刚创建请隐藏
                    uib.Hide();
                    //存储到字典
                    m_dicUIBase.Add(_lstUIName[i], uib);

                    // Waits one frame per panel before updating the LoadingPanel; if that panel is
                    // not cached yet, GetPanel creates it.
                    yield return 0;
                    ((LoadingPanel)GetPanel("LoadingPanel")).AddFillAmount(fFillAmount);
                }

                yield break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// 获取panel
    /// </summary>
    /// <param name="_uiName"></param>
    /// <returns></returns>
    public UIBase GetPanel(string _uiName) {
        // Cache miss: loads the prefab synchronously and returns null if Resources has none;
        // unlike the preload path, the new panel is not hidden.
        if (!m_dicUIBase.ContainsKey(_uiName)) {

            var uiPanel = Resources.Load( m_strPath + _uiName);
            if (uiPanel == null) {
                return null;
            }

            // Reacquires the camera through the object named UICamera if the cached reference was
            // destroyed.
            if (m_camera2D == null) {
                m_camera2D = GameObject.Find("UICamera").GetComponent<Camera>();
            }

            var panel = GameObject.Instantiate(uiPanel) as GameObject;
            panel.name = _uiName;

            //对创建的UI进行位置大小处理
            panel.transform.SetParent(m_canvas.transform);
            RectTransform rt = panel.GetComponent<RectTransform>();
            rt.anchoredPosition3D = Vector3.zero;
            rt.sizeDelta = new Vector2(0, 0);
            panel.transform.localScale = Vector3.one;
            //初始化
            UIBase uib = panel.GetComponent<UIBase>();
            uib.Init();
            //存储到字典
            m_dicUIBase.Add(_uiName, uib);
            return uib;
        }

        return m_dicUIBase[_uiName];
    }

    /// <summary>
    /// 通过UI名字-返回UIBase组件
    /// </summary>
    /// <param name="_uiName"></param>
    /// <returns></returns>
    public T Get<T>(string _uiName) {
        // Returns default(T), null for reference types, when the panel is missing or is not a T;
        // an existing prefab is still created and cached.
        T uiBase = default(T);
        if (GetPanel(_uiName) is T panel) uiBase = panel;

        return uiBase;
    }

    /// <summary>
    /// Detaching and re-attaching under the canvas makes the panel the last sibling, so it draws
    /// above the others; the name must already be cached or the indexer throws.
    /// </summary>
    public void ResetParent(string _uiName) {
        m_dicUIBase[_uiName].transform.SetParent(null);
        m_dicUIBase[_uiName].transform.SetParent(this.m_camera2D.transform.GetChild(0));
        RectTransform rt = m_dicUIBase[_uiName].GetComponent<RectTransform>();
        rt.anchoredPosition3D = Vector3.zero;
        rt.sizeDelta = new Vector2(0, 0);
    }

    /// <summary>
    /// Destroys each cached panel's GameObject and empties the cache, so later GetPanel calls load
    /// the panels from Resources again.
    /// </summary>
    public void ClearUI() {
        foreach (var item in m_dicUIBase.Values) {
            GameObject.Destroy(item.gameObject);
        }
        m_dicUIBase.Clear();
    }
}
