/*
 * Registers the scene's instance in Awake and creates the LevelManager that ChallengeItem reaches
 * through Instance; Instance is null until Awake has run.
 */
using UnityEngine;

/// <summary>
/// 场景管理：挂在UI/SceneManager上，持有关卡管理
/// </summary>
public class SceneManager : MonoBehaviour
{
    private static SceneManager mInstance = null;
    public static SceneManager Instance
    {
        get { return mInstance; }
    }

    public LevelManager mLevelManager;

    void Awake()
    {
        mInstance = this;
        mLevelManager = new LevelManager();
    }
}
