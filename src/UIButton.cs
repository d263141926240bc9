/*
 * Pointer-driven button component. Pressing tweens the scale to 0.9 over 0.3 seconds and releasing
 * tweens it back to 1, each then invoking onDown or onUp if set. A click invokes onClick and then
 * plays the sound picked by m_audioType through the audio manager, so a click sound plays even
 * with no callback bound. Each callback is a single delegate that the OnBindEvent methods replace
 * rather than add to.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


/// <summary>
/// 按钮类
/// </summary>
public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,IPointerExitHandler
{
    /// <summary>
    /// Nested enum whose values other than None each select one sound name in OnPointerClick.
    /// </summary>
    public enum AudioType
    {
        None = 0,                               // 空值
        Button = 1,                             // 按键   
        Button1 = 2,                            // 按键  
        Button2 = 3                             // 按键 
    }
    /// <summary>
    /// button的点击事件
    /// </summary>
    /// <param name="go">点击的Button</param>
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;                //回调函数声明
    public VoidDelegate onDown;                 //按下时
    public VoidDelegate onUp;                   //抬起时

    //var
    private AudioType m_audioType = AudioType.Button1;  //点击类型

    #region 系统函数
    void OnEnable()
    {

    }
    #endregion
    #region 自定义函数
    public void SetAudioType(AudioType _type)
    {
        m_audioType = _type;
    }
    #endregion
    #region 按键逻辑
    //按下按钮时
    public void OnPointerDown(PointerEventData eventData)
    {
        gameObject.transform.DOScale(0.9f, 0.3f);

        if (onDown != null)
        {
            onDown(this.gameObject);
            return;
        }
    }
    //松开时
    public void OnPointerUp(PointerEventData eventData)
    {
        gameObject.transform.DOScale(1.0f, 0.3f);


        if (onUp != null) { onUp(this.gameObject); return; }
    }
    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) { onClick(this.gameObject); }

        // m_audioType starts as Button1, so that sound plays unless SetAudioType changes it; None
        // matches no case and plays nothing.
        switch (m_audioType)
        {
            case AudioType.Button:
                // global:: reaches the top-level AudioType, which the nested AudioType enum of
                // this class would otherwise hide.
                ZALTARIOAudioManager.Instance.PlayAudio("Button", false, true, global::AudioType.Sound);
                break;
            case AudioType.Button1:
                ZALTARIOAudioManager.Instance.PlayAudio("Button1", false, true, global::AudioType.Sound);
                break;
            case AudioType.Button2:
                ZALTARIOAudioManager.Instance.PlayAudio("Button2", false, true, global::AudioType.Sound);
                break;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
      
    }
    #endregion

    #region 添加按钮事件函数
    /// <summary>
    /// 添加OnClick
    /// </summary>
    /// <param name="vd"></param>
    public virtual void OnBindEventClick(VoidDelegate vd)
    {
        // Assignment replaces any earlier handler; passing null removes it.
        this.onClick = vd;
    }
    /// <summary>
    /// 添加down
    /// </summary>
    /// <param name="vd"></param>
    public virtual void OnBindEventDown(VoidDelegate vd)
    {
        this.onDown = vd;
    }
    /// <summary>
    /// 添加up
    /// </summary>
    /// <param name="vd"></param>
    public virtual void OnBindEventUp(VoidDelegate vd)
    {
        this.onUp = vd;
    }
    #endregion
}
