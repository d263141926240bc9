/*
 * Checks the character shop opened from the menu: tile labels and prices, the role preview,
 * buying, switching to an owned character, the ad button and going back. OpenShop writes coins and
 * an unlock into a fresh save and reloads from that directory, so the shop reads them back from
 * the save, then opens it; the returned directory lets a test reload again to check the purchase
 * was kept. Tile reads the label for owned tiles and the price for locked ones, choosing by
 * PlayerData.RoleLock.
 */
using System;
using System.IO;
using Xunit;

public class ShopTests
{
    // A save holding these coins and the first and third characters.
    static string OpenShop(int coins)
    {
        string dir = Host.Fresh();
        PlayerData.Instance.AddCoin(coins);
        // With this, tiles 0 and 2 read as owned in these tests while tile 3 stays locked.
        PlayerData.Instance.SetRoleUnLock(3);
        Host.Fresh(dir);
        Host.Start();
        Host.Click("BtnClothes");
        return dir;
    }

    static string Tile(int id)
    {
        // Owned tiles carry their label in Text, locked ones their price in CoinNum/Text.
        return Host.Text("ChangePanel", "ClothList/Item" + id + (PlayerData.Instance.RoleLock[id] == 1 ? "/Text" : "/CoinNum/Text"));
    }

    static bool RoleShown(int id)
    {
        return Host.Part("ChangePanel", "RoleList").GetChild(id).gameObject.activeSelf;
    }

    static bool BuyShown
    {
        get { return Host.Part("ChangePanel", "BuyBtn").gameObject.activeSelf; }
    }

    [Fact]
    public void ShopOpensOverTheMenuWithSevenTiles()
    {
        OpenShop(150);
        Assert.True(Host.Shown("ChangePanel"));
        Assert.False(Host.Shown("MainPanel"));
        // Seven entries; locked tiles show prices, 400 for tile 1 and 900 for tile 6, and their
        // plain label is hidden.
        Assert.Equal(7, ChangePanel.ChangeList.Count);
        Assert.Equal("正在使用", Tile(0));
        Assert.Equal("使用", Tile(2));
        Assert.Equal("400", Tile(1));
        Assert.Equal("900", Tile(6));
        Assert.False(Host.Part("ChangePanel", "ClothList/Item1/Text").gameObject.activeSelf);
        Assert.Equal("150", Host.Text("ChangePanel", "CoinBg/Text"));
        Assert.True(RoleShown(0));
        Assert.False(RoleShown(1));
        Assert.False(BuyShown);
    }

    [Fact]
    public void BuyingWithTooFewCoinsChangesNothing()
    {
        OpenShop(599);
        // Selecting a locked tile previews its role and shows BuyBtn; 599 coins against a price of
        // 600 makes the buy change nothing.
        Host.Click("Item3/Btn");
        Assert.True(RoleShown(3));
        Assert.True(BuyShown);
        Host.Click("BuyBtn");
        Assert.Equal(599, PlayerData.Instance.CoinNum);
        Assert.Equal(0, PlayerData.Instance.RoleLock[3]);
        Assert.Equal(0, PlayerData.Instance.RoleId);
        Assert.Equal("600", Tile(3));
        Assert.True(BuyShown);
    }

    [Fact]
    public void BuyingTakesThePriceAndPutsTheCharacterInUseForGood()
    {
        string dir = OpenShop(1000);
        Host.Click("Item3/Btn");
        Host.Click("BuyBtn");
        // 1000 - 600 leaves 400, and the new character becomes RoleId and is still owned and in
        // use after a reload.
        Assert.Equal(400, PlayerData.Instance.CoinNum);
        Assert.Equal(3, PlayerData.Instance.RoleId);
        Assert.Equal("正在使用", Tile(3));
        Assert.Equal("使用", Tile(0));
        Assert.Equal("400", Host.Text("ChangePanel", "CoinBg/Text"));
        Assert.False(BuyShown);

        Host.Fresh(dir);
        Host.Start();
        Host.Click("BtnClothes");
        Assert.Equal(400, PlayerData.Instance.CoinNum);
        Assert.Equal(1, PlayerData.Instance.RoleLock[3]);
        Assert.Equal("正在使用", Tile(3));
        Assert.True(RoleShown(3));
        Assert.False(BuyShown);
    }

    [Fact]
    public void ClickingAnOwnedTilePutsItInUse()
    {
        OpenShop(0);
        // Item4 is locked, so BuyBtn shows; clicking owned Item2 puts it in use and hides BuyBtn.
        Host.Click("Item4/Btn");
        Assert.True(BuyShown);
        Host.Click("Item2/Btn");
        Assert.Equal(2, PlayerData.Instance.RoleId);
        Assert.Equal("正在使用", Tile(2));
        Assert.Equal("使用", Tile(0));
        Assert.True(RoleShown(2));
        Assert.False(BuyShown);
    }

    [Fact]
    public void AdButtonReachesTheAdStandInAndChangesNothing()
    {
        OpenShop(20);
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Output is captured to find the DisplayADNotify(1) line, and finally restores Console
        // even if the click throws.
        Console.SetOut(output);
        try
        {
            Host.Click("ADBtn");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("DisplayADNotify(1)", output.ToString());
        Assert.Equal(20, PlayerData.Instance.CoinNum);
        Assert.True(Host.Shown("ChangePanel"));
        Assert.Equal("正在使用", Tile(0));
    }

    [Fact]
    public void BackShowsTheMenuWithTheNewCoins()
    {
        OpenShop(700);
        // 700 - 400 for tile 1 leaves 300, shown on the menu after Back.
        Host.Click("Item1/Btn");
        Host.Click("BuyBtn");
        Host.Click("Back");
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Shown("ChangePanel"));
        Assert.Equal("300", Host.Text("MainPanel", "ImaCoin/TextCoin"));
    }
}
