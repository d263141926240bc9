/*
 * Drives challenge mode end to end through Host. A save with a kept time is written in one Fresh
 * and reloaded in the next. The tests then open the challenge list, start slot 1, and end the race
 * by firing the player's RightBox against the level's Finish twice. Assertions read panels,
 * timers, AI lists and saved data, all process-wide state that each test rebuilds with Host.Fresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    // A save with levels 1 and 2 open and a kept time for level 2, at the challenge list.
    static void OpenList()
    {
        // Fresh returns the data folder so the save can be written here and then read back after
        // the second Fresh(dir) clears every singleton.
        string dir = Host.Fresh();
        // Index 1 is the second slot, so slots 1 and 2 are open and Item1 shows the 12.5 kept
        // here.
        PlayerData.Instance.setLevelUnLock(1);
        PlayerData.Instance.PlayerTime[1] = 12.5f;
        PlayerData.Instance.Save();
        Host.Fresh(dir);
        Host.Start();
        Host.Click("BtnChallenge");
    }

    static void StartSlot1()
    {
        OpenList();
        Host.Click("List/Item0");
    }

    static void FinishTwice()
    {
        // The player's RightBox child is what touches the level's Finish.
        GameObject box = Host.Player.transform.Find("RightBox").gameObject;
        GameObject finish = Host.Level(PlayerData.Instance.pLevel).transform.Find("Finish").gameObject;
        // Two finish contacts are needed before the challenge ends.
        Host.Trigger(box, finish);
        Host.Trigger(box, finish);
    }

    [Fact]
    public void ListShowsKeptTimesAndOnlyOpenSlotsStart()
    {
        OpenList();
        Assert.True(Host.Shown("ChallengePanel"));
        // A slot with no kept time shows "0", while a locked slot, Item2, shows an empty string.
        Assert.Equal("0", Host.Text("ChallengePanel", "List/Item0/PlayerTime"));
        Assert.Equal("12.5", Host.Text("ChallengePanel", "List/Item1/PlayerTime"));
        Assert.False(Host.Part("ChallengePanel", "List/Item1/Lock").gameObject.activeSelf);
        Assert.True(Host.Part("ChallengePanel", "List/Item2/Lock").gameObject.activeSelf);
        Assert.Equal("", Host.Text("ChallengePanel", "List/Item2/PlayerTime"));
        // Clicking a locked slot leaves the list open and starts nothing.
        Host.Click("List/Item2");
        Assert.True(Host.Shown("ChallengePanel"));
        Assert.False(Host.Shown("GamePanel"));
        Host.Click("List/Item1");
        Assert.True(Host.Shown("GamePanel"));
        Assert.False(Host.Shown("ChallengePanel"));
        // List item i starts level i + 1, so Item1 gives pLevel 2.
        Assert.Equal(2, PlayerData.Instance.pLevel);
        Assert.True(Host.Level(2).activeSelf);
    }

    [Fact]
    public void SlotOneRacesThePlayerAloneAgainstTheTargetTime()
    {
        // A normal race is started and left first, so challenge mode must clear that race's AI
        // runners.
        Host.StartRace();
        Host.Click("BtnPause");
        Host.Click("BtnMain");
        Host.Click("BtnChallenge");
        Host.Click("List/Item0");
        Assert.True(SehPlayerMangen.Instance.isChallenge);
        Assert.False(Host.Shown("MainPanel"));
        Assert.Single(SehPlayerMangen.Instance.AIList);
        Assert.DoesNotContain(EngineLoop.Roots, r => r.activeSelf && r.name == "AI");
        Host.Wait(2);
        Assert.False(Host.Part("GamePanel", "RankingPanel").gameObject.activeSelf);
        Assert.True(Host.Part("GamePanel", "Challenge").gameObject.activeSelf);
        Assert.Equal(LevelData.ChallengeTime[0].ToString(), Host.Text("GamePanel", "Challenge/ChallengeTimer/Text"));
        Assert.Equal("0", Host.Text("GamePanel", "Challenge/PlayTimer/Text"));
        // At 2 s the play timer still reads 0, and 1.2 s later it reads about 1. Timing therefore
        // starts roughly 2.2 s after the click, once the countdown ends.
        Host.Wait(1.2f);
        Assert.InRange(float.Parse(Host.Text("GamePanel", "Challenge/PlayTimer/Text")), 0.9f, 1.1f);
        Assert.True(Host.Player.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Run"));
    }

    [Fact]
    public void TwoFinishesShowTheChallengeResultAndKeepTheTime()
    {
        StartSlot1();
        // 3.2 s after the start click gives about 1 s of timed running, which is the range checked
        // next.
        Host.Wait(3.2f);
        FinishTwice();
        float time = PlayerData.Instance.PlayerTime[0];
        Assert.InRange(time, 0.9f, 1.1f);
        // The result panel appears about 2 s after the second finish contact.
        Host.Wait(2.1f);
        Assert.True(Host.Shown("VicPanel"));
        Assert.True(Host.Part("VicPanel", "BG/Challenge").gameObject.activeSelf);
        Assert.False(Host.Part("VicPanel", "BG/Go").gameObject.activeSelf);
        Assert.Equal(LevelData.ChallengeTime[0].ToString(), Host.Text("VicPanel", "BG/Challenge/ChallengeTime/Text"));
        Assert.Equal(time.ToString(), Host.Text("VicPanel", "BG/Challenge/PlayerTime/Text"));
        // A challenge pays no coins and leaves pLevel at the slot's level.
        Assert.Equal(0, PlayerData.Instance.CoinNum);
        Assert.Equal(1, PlayerData.Instance.pLevel);
        // Reloading from the same folder proves the kept time was written to disk.
        Host.Fresh(System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Assert.Equal(time, PlayerData.Instance.PlayerTime[0]);
    }

    [Fact]
    public void AnginRacesAgainBackLeavesAndStartRacesThreeAgain()
    {
        StartSlot1();
        Host.Wait(2.3f);
        FinishTwice();
        Host.Wait(2.1f);
        // The retry button restarts the same challenge, with the timer back at 0 and only the
        // player racing.
        Host.Click("Angin");
        Assert.False(Host.Shown("VicPanel"));
        Assert.True(SehPlayerMangen.Instance.isChallenge);
        Assert.Single(SehPlayerMangen.Instance.AIList);
        Assert.Equal("0", Host.Text("GamePanel", "Challenge/PlayTimer/Text"));
        Host.Wait(2.3f);
        FinishTwice();
        Host.Wait(2.1f);
        Host.Click("BG/Challenge/Back");
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Shown("VicPanel"));

        // After a challenge, a normal start has three runners and the ranking panel instead of the
        // challenge timers.
        Host.Click("BtnStart");
        Host.Wait(2.3f);
        Assert.False(SehPlayerMangen.Instance.isChallenge);
        Assert.Equal(3, SehPlayerMangen.Instance.AIList.Count);
        Assert.True(Host.Part("GamePanel", "RankingPanel").gameObject.activeSelf);
        Assert.False(Host.Part("GamePanel", "Challenge").gameObject.activeSelf);
        Assert.Equal("<color=#000000>1.Player</color>", Host.Text("GamePanel", "RankingPanel/Item0/Text"));
    }

    [Fact]
    public void ListBackReturnsToTheMenu()
    {
        OpenList();
        Host.Click("ChallengePanel/Back");
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Shown("ChallengePanel"));
    }
}
