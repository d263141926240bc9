/*
 * Base for UI panels; Show re-parents through UIManage by gameObject name, so the panel must
 * already be cached there, then activates it.
 */
using UnityEngine;

public class UIBase : MonoBehaviour {
    //加载成功
    protected bool m_bIsInit;

    public virtual void Init() { }//初始化
    public virtual void Show() {//显示
        UIManage.Instance.ResetParent(this.gameObject.name);
        this.gameObject.SetActive(true);
    }
    public virtual void Hide() { this.gameObject.SetActive(false); }//隐藏
}
