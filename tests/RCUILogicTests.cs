/*
 * Checks the big-number suffix format and the listener list: registering twice gives one notice,
 * removals made during a notice take effect only after it, and data is saved before listeners are
 * told.
 */
using System.Collections.Generic;
using Xunit;

public class RCUILogicTests
{
    class Listener : IUpdateInfo
    {
        public int Count;
        public int SavedCoins = -1;
        public List<IUpdateInfo> RemoveOnNotice = new List<IUpdateInfo>();

        public void UpdatePlayerInfo(PlayerData playerData)
        {
            Count++;
            // Reads the save from disk during the notice, to show the save already happened.
            SavedCoins = LocalDataBase<PlayerData>.Load().CoinNum;
            foreach (IUpdateInfo listener in RemoveOnNotice)
            {
                RCUILogic.Instance.UnregisterNotify(listener);
            }
        }
    }

    [Theory]
    [InlineData("999", "999")]
    [InlineData("1000", "1k")]
    [InlineData("1005", "1.00k")]
    [InlineData("1234567", "1.23m")]
    [InlineData("2500000000", "2.50b")]
    [InlineData("1000000000000", "1t")]
    [InlineData("1000000000000000", "1aa")]
    [InlineData("1500000000000000000", "1.50ab")]
    [InlineData("1000000000000000000000", "1ac")]
    [InlineData("1000000000000000000000000", "1ad")]
    [InlineData("2500000000000000000000000000", "2.50ae")]
    public void BigNumbersTakeTheirSuffix(string number, string shown)
    {
        // Exact multiples show no decimals, others two. Past t the suffixes run aa, ab, ac and so
        // on, one per factor of 1000.
        Assert.Equal(shown, RCUILogic.Instance.ChangeBigNumToKMB(decimal.Parse(number)));
    }

    [Fact]
    public void ListenersAreAddedOnceAndRemovalsDuringANoticeWaitForItsEnd()
    {
        Host.Fresh();
        Listener first = new Listener();
        Listener second = new Listener();
        first.RemoveOnNotice.Add(first);
        first.RemoveOnNotice.Add(second);
        RCUILogic.Instance.RegisterNotify(first);
        // The second register of the same listener is ignored, so first counts 1.
        RCUILogic.Instance.RegisterNotify(first);
        RCUILogic.Instance.RegisterNotify(second);
        RCUILogic.Instance.SetPlayerData(PlayerData.Instance);
        Assert.Equal(1, first.Count);
        // first removes both listeners during the notice, yet second still gets it because removal
        // waits until the notice ends.
        Assert.Equal(1, second.Count);
        RCUILogic.Instance.SetPlayerData(PlayerData.Instance);
        // By the second notice both are gone, so neither count rises.
        Assert.Equal(1, first.Count);
        Assert.Equal(1, second.Count);
    }

    [Fact]
    public void SetPlayerDataSavesBeforeTellingTheListeners()
    {
        Host.Fresh();
        Listener listener = new Listener();
        RCUILogic.Instance.RegisterNotify(listener);
        PlayerData data = PlayerData.Instance;
        data.mCoinNum = 42;
        RCUILogic.Instance.SetPlayerData(data);
        Assert.Equal(42, listener.SavedCoins);
    }
}
