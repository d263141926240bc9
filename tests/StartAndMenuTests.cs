/*
 * Covers start-up and the main menu: the GameStart loading run, the level stepper, the sound
 * toggle and its saved choice, and button press feedback. Loading is started by adding GameStart
 * to a fresh scene and stepped one frame at a time; the other tests reach the menu through
 * Host.Start, some after writing and reloading a save so the menu shows saved values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndMenuTests
{
    [Fact]
    public void LoadingClimbsOnePercentAFrameThenShowsTheMenuWithMusic()
    {
        Host.Fresh();
        new GameObject("GameStart").AddComponent<GameStart>();
        // The first frame shows LoadingPanel at 0%; one more frame passes before the count starts.
        Host.Frames(1);
        Text loading = Host.Part("LoadingPanel", "Text").GetComponent<Text>();
        Assert.True(Host.Shown("LoadingPanel"));
        Assert.Equal("0%", loading.text);
        Host.Frames(1);
        // One percent per frame; CameraManger and SceneManager exist from 50% onward and not
        // before.
        for (int percent = 1; percent <= 100; percent++)
        {
            Host.Frames(1);
            Assert.Equal(percent + "%", loading.text);
            Assert.Equal(percent >= 50, CameraManger.Instance != null);
            Assert.Equal(percent >= 50, SceneManager.Instance != null);
        }
        // At 100% the roots include UICommunicator, Player, exactly two AI and Level10, level 1 is
        // inactive, the menu shows and a looping AudioSource plays bgm.
        string[] roots = EngineLoop.Roots.Select(r => r.name).ToArray();
        Assert.Contains("UICommunicator", roots);
        Assert.Equal(2, roots.Count(n => n == "AI"));
        Assert.Contains("Player", roots);
        Assert.Contains("Level10", roots);
        Assert.False(Host.Level(1).activeSelf);
        Assert.True(Host.Shown("MainPanel"));
        Assert.Same(Host.Panel("MainPanel"), UIManage.Instance.Get<MainPanel>("MainPanel"));
        Assert.False(Host.Shown("LoadingPanel"));
        Assert.True(Host.Playing("bgm"));
        Assert.True(GameObject.Find("AudioManager").GetComponents<AudioSource>().First(s => s.isPlaying).loop);
    }

    [Fact]
    public void MenuShowsCoinsAndStepsTheLevelBetweenOneAndTen()
    {
        string dir = Host.Fresh();
        PlayerData.Instance.AddCoin(250);
        Host.Fresh(dir);
        Host.Start();
        Assert.Equal("250", Host.Text("MainPanel", "ImaCoin/TextCoin"));
        Assert.Equal("1", Host.Text("MainPanel", "ImaLevel/TextLevel"));
        // Button 2 lowers the level but not below 1; button 1 raises it and stops at 10 even after
        // eleven clicks, writing pLevel too.
        Host.Click("2");
        Assert.Equal("1", Host.Text("MainPanel", "ImaLevel/TextLevel"));
        for (int i = 0; i < 11; i++)
        {
            Host.Click("1");
        }
        Assert.Equal("10", Host.Text("MainPanel", "ImaLevel/TextLevel"));
        Assert.Equal(10, PlayerData.Instance.pLevel);
        Host.Click("2");
        Assert.Equal("9", Host.Text("MainPanel", "ImaLevel/TextLevel"));
        Assert.Equal(9, PlayerData.Instance.pLevel);
    }

    [Fact]
    public void SoundButtonTurnsSoundAndMusicOffAndOnAndTheChoiceIsKept()
    {
        string dir = Host.Fresh();
        Host.Start();
        // One toggle turns off both: pSound 0 and pMusic false, so bgm and click sounds stop, and
        // the choice survives a reload from dir.
        Host.Click("BtnSound");
        Assert.False(Host.Part("MainPanel", "BtnSound/open").gameObject.activeSelf);
        Assert.True(Host.Part("MainPanel", "BtnSound/close").gameObject.activeSelf);
        Assert.Equal(0, PlayerData.Instance.pSound);
        Assert.False(PlayerData.Instance.pMusic);
        Assert.False(Host.Playing("bgm"));
        Assert.False(Host.Playing("Button1"));

        Host.Fresh(dir);
        Host.Start();
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Playing("bgm"));
        Assert.True(Host.Part("MainPanel", "BtnSound/close").gameObject.activeSelf);
        Host.Click("BtnSound");
        Assert.True(Host.Part("MainPanel", "BtnSound/open").gameObject.activeSelf);
        Assert.Equal(1, PlayerData.Instance.pSound);
        Assert.True(PlayerData.Instance.pMusic);
        Assert.True(Host.Playing("bgm"));
    }

    [Fact]
    public void PressScalesTheButtonDownAndBackAndClickPlaysItsSound()
    {
        Host.Fresh();
        Host.Start();
        UIButton button = Host.Part("MainPanel", "2").GetComponent<UIButton>();
        // Press eases scale toward 0.9, partway at 0.15 s and there by 0.3 s; release brings it
        // back to 1 within 0.3 s, and only the click plays Button1.
        button.OnPointerDown(null);
        Host.Wait(0.15f);
        Assert.InRange(button.transform.localScale.x, 0.9f, 0.99f);
        Host.Wait(0.15f);
        Assert.Equal(0.9f, button.transform.localScale.x, 4);
        button.OnPointerUp(null);
        Host.Wait(0.3f);
        Assert.Equal(1f, button.transform.localScale.x, 4);
        Assert.False(Host.Playing("Button1"));
        button.OnPointerClick(null);
        Assert.True(Host.Playing("Button1"));
    }
}
