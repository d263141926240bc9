/*
 * Reuses prefab instances, keyed by their Resources path. GetObj takes a free object for a path or
 * instantiates a new one, activates it and records it as used. RecycleAllObj deactivates every
 * used object and moves it to the free lists. Single objects cannot be returned, so a whole race
 * is recycled at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按资源路径存放对象，取出时显示，回收时隐藏
/// </summary>
public class ObjectPool
{
    private static ObjectPool mInstance = null;
    public static ObjectPool GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ObjectPool();
        }
        return mInstance;
    }

    private Dictionary<string, List<GameObject>> mFreeObj = new Dictionary<string, List<GameObject>>();//空闲的
    private Dictionary<string, List<GameObject>> mUsedObj = new Dictionary<string, List<GameObject>>();//取出的

    /// <summary>
    /// 预先创建一局要用的角色和所有关卡
    /// </summary>
    public void PrestrainObj()
    {
        // Instantiates one player, AI_COUNT AI and levels 1 to 10, one per ChallengeTime entry,
        // then recycles them all so later GetObj calls find them free.
        GetObj(LevelManager.PLAYER_PATH);
        for (int i = 0; i < LevelManager.AI_COUNT; i++)
        {
            GetObj(LevelManager.AI_PATH);
        }
        for (int i = 1; i <= LevelData.ChallengeTime.Length; i++)
        {
            GetObj(string.Format(LevelManager.LEVEL_PATH, i));
        }
        RecycleAllObj();
    }

    /// <summary>
    /// 取出一个对象，池里没有就新建
    /// </summary>
    public GameObject GetObj(string path)
    {
        List<GameObject> freeList = GetList(mFreeObj, path);
        GameObject obj;
        if (freeList.Count > 0)
        {
            // Taking the last free object makes the removal cheap.
            obj = freeList[freeList.Count - 1];
            freeList.RemoveAt(freeList.Count - 1);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            obj = Object.Instantiate(prefab);
            // Renaming to the prefab name drops the "(Clone)" that Instantiate adds.
            obj.name = prefab.name;
        }
        obj.SetActive(true);
        GetList(mUsedObj, path).Add(obj);
        return obj;
    }

    /// <summary>
    /// 回收所有取出的对象，已销毁的(被淘汰的AI)不再回收
    /// </summary>
    public void RecycleAllObj()
    {
        foreach (KeyValuePair<string, List<GameObject>> item in mUsedObj)
        {
            foreach (GameObject obj in item.Value)
            {
                // A destroyed Unity object compares equal to null, so it is skipped and leaves the
                // pool when the list is cleared.
                if (obj == null)
                {
                    continue;
                }
                obj.SetActive(false);
                GetList(mFreeObj, item.Key).Add(obj);
            }
            // Only mFreeObj gains keys inside this loop, so the iteration over mUsedObj is not
            // disturbed.
            item.Value.Clear();
        }
    }

    private List<GameObject> GetList(Dictionary<string, List<GameObject>> dic, string path)
    {
        List<GameObject> list;
        if (!dic.TryGetValue(path, out list))
        {
            list = new List<GameObject>();
            dic.Add(path, list);
        }
        return list;
    }
}
