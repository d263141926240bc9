/*
 * Shows the loading panel when the first scene's Start runs.
 */
using UnityEngine;

/// <summary>
/// 游戏入口：挂在第一个场景里，Start时打开加载界面
/// </summary>
public class GameStart : MonoBehaviour
{
    void Start()
    {
        UIManage.Instance.GetPanel("LoadingPanel").Show();
    }
}
