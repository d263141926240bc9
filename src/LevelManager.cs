/*
 * Builds a race from pooled objects. It records the mode and level on SehPlayerMangen and
 * PlayerData and recycles the last race's objects. Then it takes the level, the player and,
 * outside challenge mode, AI_COUNT AI runners from the pool, places them on the level's start
 * points, collects the checkpoints in order and gives the player to the camera.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡管理：从对象池取出关卡和角色，摆到起点，交给SehPlayerMangen和相机
/// </summary>
public class LevelManager
{
    public const string LEVEL_PATH = "Prefabs/Level/{0}";
    public const string PLAYER_PATH = "Prefabs/Player";
    public const string AI_PATH = "Prefabs/AI";
    public const int AI_COUNT = 2;

    /// <summary>
    /// 初始化关卡：level从1开始，挑战模式只有玩家一个人跑
    /// </summary>
    public void InitLevel(int level, bool isChallenge)
    {
        SehPlayerMangen mangen = SehPlayerMangen.Instance;
        mangen.isChallenge = isChallenge;
        mangen.ChallengeLevel = level;
        // The pLevel setter saves the whole save at once.
        PlayerData.Instance.pLevel = level;

        //回收上一关
        ObjectPool.GetInstance().RecycleAllObj();
        // Because everything was just recycled, this call and the GetObj calls below take the
        // previous race's objects back from the free lists instead of instantiating new ones.
        GameObject levelObj = ObjectPool.GetInstance().GetObj(string.Format(LEVEL_PATH, level));
        Transform startPoint = levelObj.transform.Find("StartPoint");

        mangen.AIList.Clear();
        GameObject player = ObjectPool.GetInstance().GetObj(PLAYER_PATH);
        player.name = "Player" + PlayerData.Instance.RoleId;
        // The StartPoint children are slots: child 0 holds the player and children 1 and 2 hold
        // the AI, so a race needs at least three of them.
        player.transform.position = startPoint.GetChild(0).position;
        player.GetComponent<PlayerMotor>().Init(1);
        mangen.AIList.Add(player);

        if (!isChallenge)
        {
            //AI的名字从角色名里随机取，不重复
            List<string> names = new List<string>(ChangeData.RoleName);
            for (int i = 0; i < AI_COUNT; i++)
            {
                GameObject ai = ObjectPool.GetInstance().GetObj(AI_PATH);
                // Each pick is removed from the copied list, so with names A, B and C, picking
                // index 1 gives B and leaves A and C for the second AI.
                int index = Random.Range(0, names.Count);
                ai.name = names[index];
                names.RemoveAt(index);
                ai.transform.position = startPoint.GetChild(i + 1).position;
                ai.GetComponent<PlayerMonoAI>().Init(1);
                mangen.AIList.Add(ai);
            }
        }

        //检查点按Dis.i排好
        mangen.TagetObj.Clear();
        for (int i = 0; i < levelObj.transform.childCount; i++)
        {
            GameObject child = levelObj.transform.GetChild(i).gameObject;
            // Only direct children of the level tagged "tag" count, and each of them needs a Dis
            // component for the sort below, which orders them by Dis.i ascending.
            if (child.tag == "tag")
            {
                mangen.TagetObj.Add(child);
            }
        }
        mangen.TagetObj.Sort((a, b) => a.GetComponent<Dis>().i.CompareTo(b.GetComponent<Dis>().i));
        // Progress counters start from zero for the new race.
        mangen.MaxDisId = 0;
        mangen.CurClcrNum = 0;

        CameraManger.Instance.pPlayer = player.transform;
    }
}
