/*
 * Checks coin arithmetic, the starting and one-based unlock tables, and that every PlayerData
 * field written survives a fresh load from the same folder.
 */
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void CoinsAreEnoughOrTooFewAndAreReducedAndAdded()
    {
        Host.Fresh();
        PlayerData data = PlayerData.Instance;
        Assert.Equal(0, data.CoinNum);
        data.AddCoin(300);
        // The check is inclusive: 300 coins are enough for a cost of 300 but not for 301.
        Assert.True(data.IsEnought(300));
        Assert.False(data.IsEnought(301));
        data.reductCoin(120);
        Assert.Equal(180, data.CoinNum);
    }

    [Fact]
    public void RolesUnlockByOneBasedIdAndLevelsByIndex()
    {
        Host.Fresh();
        PlayerData data = PlayerData.Instance;
        Assert.Equal(ChangeData.RoleStatus, data.RoleLock);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, data.LevelLock);
        // Role ids are one-based, so role 3 sets index 2.
        data.SetRoleUnLock(3);
        Assert.Equal(new[] { 1, 0, 1, 0, 0, 0, 0 }, data.RoleLock);
        // Levels are set by index, so 4 sets LevelLock[4].
        data.setLevelUnLock(4);
        Assert.Equal(1, data.LevelLock[4]);
        Assert.Equal(0, data.LevelLock[3]);
    }

    [Fact]
    public void EveryChangeSurvivesAFreshLoad()
    {
        string dir = Host.Fresh();
        PlayerData data = PlayerData.Instance;
        Assert.Equal(1, data.pLevel);
        Assert.Null(data.pOffLineTime);
        data.AddCoin(70);
        data.pLevel = 4;
        data.RoleId = 2;
        data.SetRoleUnLock(3);
        data.setLevelUnLock(3);
        data.pSound = 0;
        data.pMusic = false;
        data.pOffLineTime = "first";

        // Same folder, new singleton, so every value must come from the save.
        Host.Fresh(dir);
        PlayerData loaded = PlayerData.Instance;
        Assert.NotSame(data, loaded);
        Assert.Equal(70, loaded.CoinNum);
        Assert.Equal(4, loaded.pLevel);
        Assert.Equal(2, loaded.RoleId);
        Assert.Equal(1, loaded.RoleLock[2]);
        Assert.Equal(1, loaded.LevelLock[3]);
        Assert.Equal(0, loaded.pSound);
        Assert.False(loaded.pMusic);
        Assert.Equal("first", loaded.pOffLineTime);
    }
}
