/*
 * Singleton that pushes PlayerData to registered IUpdateInfo listeners and formats large coin
 * values. SetPlayerData stores and saves the data, then notifies each listener. While that pass
 * runs, UnregisterNotify queues removals in a pending list that EndNotifyData applies afterwards,
 * so the list being walked does not shrink under the loop. Static helpers fetch or add components
 * and load sprites from SpriteHolder assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class RCUILogic : SingletonNoMono<RCUILogic>
{

    private bool mLockData = false;

    private List<IUpdateInfo> mNotifyListData = new List<IUpdateInfo>();
    private List<IUpdateInfo> mPendingListData = new List<IUpdateInfo>();

    private PlayerData mPlayerData;

    #region BigVaule

    /// <summary>
    /// Suffix thresholds, each 1000 times the one below, from kNum = 10^3 up to aeNum = 10^27.
    /// </summary>
    decimal aeNum = 1000000000000000000000000000M;
    decimal adNum = 1000000000000000000000000M;
    decimal acNum = 1000000000000000000000M;
    decimal abNum = 1000000000000000000M;
    decimal aaNum = 1000000000000000M;
    decimal tNum = 1000000000000;
    decimal bNum = 1000000000;
    decimal mNum = 1000000;
    decimal kNum = 1000;

    #endregion

    static public T AddGetComponent<T>(Transform trans) where T : MonoBehaviour
    {
        T t = default(T);
        if (trans == null)
        {
            Debug.LogError("Trans is Null");
            return default(T);
        }
        // Returns the existing component of type T if there is one, otherwise adds one; a null
        // transform logs an error and returns default(T).
        t = trans.GetComponent(typeof(T)) as T;
        if (t == null)
        {
            t = trans.gameObject.AddComponent(typeof(T)) as T;
        }
        return t;
    }

    //根据传递过来的路径获取当前的图片
    static public Sprite GetSprite(string path)
    {
        Sprite spr = null;
        spr = Resources.Load<SpriteHolder>(path).pSprite;
        return spr;
    }

    public void RegisterNotify(IUpdateInfo notify)
    {
        // Duplicates are ignored. Registration is never deferred, so a listener added during a
        // notify pass lands past the count taken in NotifyPlayerInfoUpdate and is first called on
        // the next pass.
        if (!mNotifyListData.Contains(notify))
        {
            mNotifyListData.Add(notify);
        }
    }

    public void UnregisterNotify(IUpdateInfo notify)
    {
        if (!mLockData)
        {
            if (mNotifyListData.Contains(notify))
            {
                mNotifyListData.Remove(notify);
            }
        }
        else
        {
            if (!mPendingListData.Contains(notify))
            {
                mPendingListData.Add(notify);
            }
        }
    }

    public void SetPlayerData(PlayerData pd)
    {
        mPlayerData = pd;
        mPlayerData.Save();

        NotifyPlayerInfoUpdate();
    }

    private void NotifyPlayerInfoUpdate()
    {
        BeginNotifyData();
        int count = mNotifyListData.Count;
        for (int i = 0; i < count; ++i)
        {
            mNotifyListData[i].UpdatePlayerInfo(mPlayerData);
        }

        EndNotifyData();
    }

    private void BeginNotifyData()
    {
        mLockData = true;
    }

    private void EndNotifyData()
    {
        if (mPendingListData.Count > 0)
        {
            for (int i = 0; i < mPendingListData.Count; i++)
            {
                if (mNotifyListData.Contains(mPendingListData[i]))
                {
                    mNotifyListData.Remove(mPendingListData[i]);
                }
            }

            mPendingListData.Clear();
        }
        mLockData = false;
    }

    /// <summary>
    /// 金币转换
    /// </summary>
    /// <param name="bigNum"></param>
    /// <returns></returns>
    public string ChangeBigNumToKMB(decimal bigNum)
    {
        string str = string.Empty;

        // The first threshold that bigNum reaches picks the suffix, so 1,234,567 uses mNum and
        // becomes "1.23m".
        if (bigNum >= aeNum)
        {
            str = CalCulateNum(str, bigNum, aeNum);
            str += "ae";
        }
        else if (bigNum >= adNum)
        {
            str = CalCulateNum(str, bigNum, adNum);
            str += "ad";
        }
        else if (bigNum >= acNum)
        {
            str = CalCulateNum(str, bigNum, acNum);
            str += "ac";
        }
        else if (bigNum >= abNum)
        {
            str = CalCulateNum(str, bigNum, abNum);
            str += "ab";
        }
        else if (bigNum >= aaNum)
        {
            str = CalCulateNum(str, bigNum, aaNum);
            str += "aa";
        }
        else if (bigNum >= tNum)
        {
            str = CalCulateNum(str, bigNum, tNum);
            str += "t";
        }
        else if (bigNum >= bNum)
        {
            str = CalCulateNum(str, bigNum, bNum);
            str += "b";
        }
        else if (bigNum >= mNum)
        {
            str = CalCulateNum(str, bigNum, mNum);
            str += "m";
        }
        else if (bigNum >= kNum)
        {
            str = CalCulateNum(str, bigNum, kNum);
            str += "k";
        }
        else
        {
            // Values below kNum, including any negative value, are truncated to int; a decimal
            // outside the int range makes this cast throw OverflowException.
            str = ((int)bigNum).ToString();
        }

        return str;
    }

    private string CalCulateNum(string str, decimal bigNum, decimal levelNum)
    {
        // The whole part comes first; an exact multiple such as 2,000,000 against mNum returns "2"
        // with no fraction.
        str = ((int)(bigNum / levelNum)).ToString();

        decimal d = bigNum % levelNum;

        if (d == 0)
        {
            return str;
        }
        else
        {
            // The remainder is below levelNum, so the fraction is 0 to 99 and always two digits.
            // For 1,005,000 the remainder 5000 gives 0.5, which truncates to 0, so the text is
            // "1.00". tempStr is therefore always three characters.
            string tempStr = "." + ((int)(d / levelNum * 100)).ToString("00");
            if (tempStr.Length >= 3)
            {
                str += tempStr.Substring(0, 3);
            }
            else
            {
                str += tempStr;
            }
        }
        return str;
    }

    #region 娱乐卡牌

    /// <summary>
    /// -1 marks the level as not yet computed; GetCurDisCountLvl calls the refresh while the value
    /// is -1. mCurBufferLvl follows the same rule.
    /// </summary>
    private int mCurDisCountLvl = -1;

    //获取当前折扣卡等级
    public int GetCurDisCountLvl()
    {
        if (mCurDisCountLvl == -1)
        {
            RefreshCurDisCountLvl();
        }
        return mCurDisCountLvl;
    }

    //刷新当前折扣卡等级
    public void RefreshCurDisCountLvl()
    {
    }

    private int mCurBufferLvl = -1;


    //获取当前增益卡等级
    public int GetCurBufferLvl()
    {
        if (mCurBufferLvl == -1)
        {
            RefreshCurBufferLvl();
        }
        return mCurBufferLvl;
    }

    //刷新当前增益卡等级
    public void RefreshCurBufferLvl()
    {
    }
    #endregion
}
