/*
 * Makes RCUILogic.AddGetComponent callable on a Transform as an extension method.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// 取得或添加组件，见RCUILogic.AddGetComponent
    /// </summary>
    public static T AddGetComponent<T>(this Transform trans) where T : MonoBehaviour
    {
        return RCUILogic.AddGetComponent<T>(trans);
    }
}
