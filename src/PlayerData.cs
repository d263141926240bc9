/*
 * Holds the player's save as a lazily loaded single instance: the first read of Instance loads it
 * from PlayerPrefs or starts from the field defaults. Setters and the coin, role and level methods
 * change a field and save the whole object. The array and list getters return the stored objects
 * themselves, so changing their elements does not save by itself.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家存档：第一次取Instance时读盘，没有存档就用默认值；每次改动都存盘
/// </summary>
public class PlayerData : LocalDataBase<PlayerData>
{
    private static PlayerData mInstance = null;
    public static PlayerData Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Load gives null when there is no save; a fresh object keeps the defaults below.
                mInstance = Load();
                if (mInstance == null)
                {
                    mInstance = new PlayerData();
                }
            }
            return mInstance;
        }
    }

    public int mLevel = 1;//当前关卡，从1开始
    public int mRoleId;//当前使用的角色
    /// <summary>
    /// Cloning means that unlocking a role changes only this save, not ChangeData.RoleStatus.
    /// </summary>
    public int[] mRoleLock = (int[])ChangeData.RoleStatus.Clone();//角色状态，1为已拥有
    public int mCoinNum;//金币
    public List<int> mLevelLock = NewLevelLock();//关卡状态，1为已解锁，第一关默认解锁
    /// <summary>
    /// One entry per level, 10 in all, each starting at 0.
    /// </summary>
    public float[] mPlayerTime = new float[LevelData.ChallengeTime.Length];//每关挑战的用时
    public int mSound = 1;//音效，1为开启
    public bool mMusic = true;//音乐
    public string mOffLineTime;//第一次启动的时间

    private static List<int> NewLevelLock()
    {
        List<int> levelLock = new List<int>();
        for (int i = 0; i < LevelData.ChallengeTime.Length; i++)
        {
            // With ten levels this gives [1, 0, 0, 0, 0, 0, 0, 0, 0, 0].
            levelLock.Add(i == 0 ? 1 : 0);
        }
        return levelLock;
    }

    public int pLevel
    {
        get { return mLevel; }
        set { mLevel = value; Save(); }
    }

    public int RoleId
    {
        get { return mRoleId; }
        set { mRoleId = value; Save(); }
    }

    public int[] RoleLock
    {
        get { return mRoleLock; }
    }

    public int CoinNum
    {
        get { return mCoinNum; }
    }

    public List<int> LevelLock
    {
        get { return mLevelLock; }
    }

    public float[] PlayerTime
    {
        get { return mPlayerTime; }
    }

    public int pSound
    {
        get { return mSound; }
        set { mSound = value; Save(); }
    }

    public bool pMusic
    {
        get { return mMusic; }
        set { mMusic = value; Save(); }
    }

    public string pOffLineTime
    {
        get { return mOffLineTime; }
        set { mOffLineTime = value; Save(); }
    }

    //金币是否足够
    public bool IsEnought(int num)
    {
        // IsEnought only compares and changes nothing; spending goes through reductCoin.
        return mCoinNum >= num;
    }

    //减少金币
    public void reductCoin(int num)
    {
        mCoinNum -= num;
        Save();
    }

    //增加金币
    public void AddCoin(int num)
    {
        mCoinNum += num;
        Save();
    }

    //解锁角色，id从1开始
    public void SetRoleUnLock(int id)
    {
        // Id 1 marks mRoleLock[0].
        mRoleLock[id - 1] = 1;
        Save();
    }

    //解锁关卡，index从0开始
    public void setLevelUnLock(int index)
    {
        // Index 1 unlocks level 2.
        mLevelLock[index] = 1;
        Save();
    }
}
