/*
 * Holds shared race data in one lazily created object: flags for running, jumping, climbing and
 * swinging, lap, depth and role values, lists for AI players and their distances, and challenge
 * settings.
 */
global using ZaltarioPlayerMangen = SehPlayerMangen;
using System.Collections.Generic;
using UnityEngine;

public class SehPlayerMangen : LocalDataBase<SehPlayerMangen>
{
    private static SehPlayerMangen mInstance = null;//实例化
    /// <summary>
    /// Built with new on first access, with no locking.
    /// </summary>
    public static SehPlayerMangen Instance// 声明静态类
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SehPlayerMangen();
            }
            return mInstance;
        }
    }

    public bool CanRun = true;//是否开启了游戏

    public bool isJump;//跳跃
    public bool isClimb;//爬楼梯
    public bool isSwing;//摆

    public int CurClcrNum;//当前圈数
    public float curZ;//当前的z
    public int CurRoleid;//当前角色的ID

    public List<GameObject> AIList = new List<GameObject>();//AI的
    public List<float> DisList = new List<float>();//AI的距离表
    public List<int> IdList = new List<int>();//AI的距离表
    public int MaxDisId;//前面距离的ID
    public List<GameObject> TagetObj = new List<GameObject>();//目标列表用于切换UI
    public int[] NameList;// 玩家
    public List<int> mNameList = new List<int>();// 玩家

    public bool isChallenge;//是不是当前在挑战中

    public int ChallengeLevel=1;//挑战的关卡 初始化为 1

    public int GameRank;//挑战的关卡

    /// <summary>
    /// Returns id only when 0 &lt; id &lt; TagetObj.Count and 0 otherwise: with 3 targets, id 2
    /// gives 2 and id 3 gives 0.
    /// </summary>
    public int ChangeMaxDisid(int id)
	{
        int maxID =0;
        if (id < TagetObj.Count && id > maxID)
        {
            maxID = id;
        }
        return maxID;
    }
}
