/*
 * Drives whole races through the Host harness: it starts from the menu, moves runners, fires
 * finish and checkpoint contacts, and reads panels, texts and saved player data to check the
 * countdown, jumping, ranking, knock-outs, results and pause. Runners reads the game's live list
 * on every use, and the tests show it reordered by distance and shortened on a knock-out, so an
 * index means a current place, not a fixed runner. Finish and Checkpoint look their trigger up in
 * the level given by PlayerData.Instance.pLevel, so they only work while that level is the one
 * loaded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    static List<GameObject> Runners
    {
        // Not cached, so each use sees the list as it stands after any re-sort or removal.
        get { return SehPlayerMangen.Instance.AIList; }
    }

    static GameObject Ai(int index)
    {
        // The index counts only non-player runners, in current list order; with [AI-b, Player0,
        // AI-c], Ai(0) is AI-b and Ai(1) is AI-c. ElementAt throws when the index is past the AI
        // count.
        return Runners.Where(r => r.name != Host.Player.name).ElementAt(index);
    }

    static void Finish(GameObject runner)
    {
        // The contact of the runner's RightBox with the level's Finish object; for the player each
        // call moves the lap text up one, 0 / 2 to 1 / 2.
        Host.Trigger(runner.transform.Find("RightBox").gameObject, Host.Level(PlayerData.Instance.pLevel).transform.Find("Finish").gameObject);
    }

    static void Checkpoint(GameObject runner, int i)
    {
        // Same contact, against the object named tag plus i; after the first lap, the player
        // touching tag0 leads to the last-placed runner being knocked out two frames later.
        Host.Trigger(runner.transform.Find("RightBox").gameObject, Host.Level(PlayerData.Instance.pLevel).transform.Find("tag" + i).gameObject);
    }

    // Moves the AI runners ahead so that the player holds this place, then lets the ranking sort.
    static void PutPlayerAt(int place)
    {
        // Puts the first place - 1 AI runners at x 20, 19, ... and z 1.5, so place 1 moves none
        // and place 3 moves both.
        for (int i = 0; i < place - 1; i++)
        {
            Ai(i).transform.position = new Vector3(20 - i, 0, 1.5f);
        }
        Host.Wait(0.2f);
        Assert.Equal(place, SehPlayerMangen.Instance.GameRank);
    }

    [Fact]
    public void StartCountsDownZoomsAndRunsThreeRunners()
    {
        // Fresh resets, Start shows the menu, and BtnStart swaps MainPanel for GamePanel with the
        // lap counter at 0 / 2 and the camera field of view at 90.
        Host.Fresh();
        Host.Start();
        Host.Click("BtnStart");
        Assert.True(Host.Shown("GamePanel"));
        Assert.False(Host.Shown("MainPanel"));
        Assert.Equal("0 / 2", Host.Text("GamePanel", "Quan/Text"));
        Camera camera = CameraManger.Instance.pCamera;
        Assert.Equal(90, camera.fieldOfView);
        GameObject[] images = ((GamePanel)Host.Panel("GamePanel")).ImaStartAnim;
        // For the first 0.9 s no countdown image shows; then every 0.3 s exactly one image is
        // active, in array order, while the player stays in Idle.
        Host.Wait(0.9f);
        Assert.DoesNotContain(images, i => i.activeSelf);
        for (int i = 0; i < images.Length; i++)
        {
            Host.Wait(0.3f);
            Assert.True(images[i].activeSelf);
            Assert.Equal(1, images.Count(image => image.activeSelf));
            Assert.Equal("Idle", Host.Player.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).ToString());
        }
        // Once the images hide, the camera is partway from 90 to 60, and there are three runners:
        // Player0 first and two different names from ChangeData.RoleName, each in Run with
        // positive x velocity.
        Host.Wait(0.2f);
        Assert.DoesNotContain(images, i => i.activeSelf);
        Assert.InRange(camera.fieldOfView, 60.01f, 89.99f);
        Assert.Equal(3, Runners.Count);
        Assert.Equal("Player0", Runners[0].name);
        Assert.All(Runners.Skip(1), r => Assert.Contains(r.name, ChangeData.RoleName));
        Assert.NotEqual(Runners[1].name, Runners[2].name);
        foreach (GameObject runner in Runners)
        {
            Assert.True(runner.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Run"));
            Assert.True(runner.GetComponent<Rigidbody>().velocity.x > 0);
        }
        // The camera keeps a fixed offset from the player, and one more second finishes the zoom
        // at 60.
        Assert.Equal(Host.Player.transform.position + new Vector3(3, 3.2f, -15.87f), CameraManger.Instance.transform.position);
        Host.Wait(1);
        Assert.Equal(60, camera.fieldOfView);
    }

    [Fact]
    public void SpaceOrClickJumpsThenOnceMoreInTheAirButNotAThirdTime()
    {
        Host.Fresh();
        // One fixed step per frame lets each velocity change below be computed exactly.
        Time.fixedDeltaTime = Host.Frame;
        Host.Start();
        Host.Click("BtnStart");
        Host.Wait(2.3f);
        PlayerMotor motor = Host.Player.GetComponent<PlayerMotor>();
        Rigidbody body = Host.Player.GetComponent<Rigidbody>();
        float gravity = motor.Air.Gravity;
        float y = body.velocity.y;
        EngineLoop.PressKey(KeyCode.Space);
        Host.Frames(2);
        // Over two frames the jump adds jumpSpeed to the current vertical speed and gravity is
        // taken twice: expected y - 2g + jumpSpeed.
        Assert.Equal(y - 2 * gravity + motor.Walk.jumpSpeed, body.velocity.y, 3);
        EngineLoop.PressMouse(0);
        Host.Frames(2);
        // The mid-air click sets vertical speed to jumpSecondSpeed outright, with no earlier speed
        // or gravity term left after two frames.
        Assert.Equal(motor.Walk.jumpSecondSpeed, body.velocity.y, 3);
        EngineLoop.PressKey(KeyCode.Space);
        Host.Frames(2);
        // A third press adds nothing; only the two gravity steps act.
        Assert.Equal(motor.Walk.jumpSecondSpeed - 2 * gravity, body.velocity.y, 3);
    }

    [Fact]
    public void RankingFollowsTheDistancesAndMarksThePlayer()
    {
        Host.StartRace();
        GameObject ai = Ai(1);
        // At x 20 this AI leads; 0.12 s lets the ranking refresh, moving it to the front of
        // Runners.
        ai.transform.position = new Vector3(20, 0, 3);
        Host.Wait(0.12f);
        Assert.Same(ai, Runners[0]);
        // Rows wrap names in color tags, white for an AI and black for the player, whose row reads
        // Player and gets the mz_2 sprite.
        Assert.Equal("<color=#ffffff>1." + ai.name + "</color>", Host.Text("GamePanel", "RankingPanel/Item0/Text"));
        Assert.Equal("<color=#000000>2.Player</color>", Host.Text("GamePanel", "RankingPanel/Item1/Text"));
        Assert.Same(RCUILogic.GetSprite("Image/GamePanel/mz_2"), Host.Part("GamePanel", "RankingPanel/Item1").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(2, SehPlayerMangen.Instance.GameRank);
        Assert.True(Host.Part("GamePanel", "RankingPanel/Item2/Icon").gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheFirstLapTheLastRunnerIsKnockedOut()
    {
        Host.StartRace();
        PutPlayerAt(2);
        // Kept before the knock-out so the object can be followed after it leaves the list.
        GameObject last = Runners[2];
        Finish(Host.Player);
        Assert.Equal("1 / 2", Host.Text("GamePanel", "Quan/Text"));
        Assert.Equal(3, Runners.Count);
        // The checkpoint after lap one sets CurClcrNum to 1; the removal itself lands within the
        // next two frames.
        Checkpoint(Host.Player, 0);
        Assert.Equal(1, SehPlayerMangen.Instance.CurClcrNum);
        Host.Frames(2);
        Assert.Equal(2, Runners.Count);
        Assert.DoesNotContain(last, Runners);
        // The removed runner shows its third child and disappear plays; it still exists at 0.4 s
        // and is destroyed by 0.55 s, which Unity's overloaded == reports as null.
        Assert.True(last.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Host.Playing("disappear"));
        Host.Wait(0.4f);
        Assert.True(last != null);
        Host.Wait(0.15f);
        Assert.True(last == null);
        Assert.False(Host.Shown("VicPanel"));
    }

    [Fact]
    public void KnockingOutThePlayerLosesTheRace()
    {
        Host.StartRace();
        // With the player last, the same checkpoint knocks out the player, which opens the lose
        // panel instead, and the list keeps all three runners.
        PutPlayerAt(3);
        Finish(Host.Player);
        Checkpoint(Host.Player, 0);
        Host.Frames(2);
        Assert.True(Host.Shown("VicPanel"));
        Assert.True(Host.Part("VicPanel", "BG/Go/LosePanel").gameObject.activeSelf);
        Assert.False(Host.Part("VicPanel", "BG/Go/WinPanel").gameObject.activeSelf);
        Assert.Equal(3, Runners.Count);
    }

    [Theory]
    [InlineData(1, 100)]
    [InlineData(2, 50)]
    [InlineData(3, 10)]
    public void SecondFinishWinsAndPaysByPlace(int place, int coins)
    {
        Host.StartRace();
        // Two finishes complete both laps; the reward goes by place, 100, 50 or 10 coins for
        // first, second or third.
        PutPlayerAt(place);
        Finish(Host.Player);
        Finish(Host.Player);
        Assert.True(Host.Shown("VicPanel"));
        Assert.True(Host.Part("VicPanel", "BG/Go/WinPanel").gameObject.activeSelf);
        Assert.False(Host.Part("VicPanel", "BG/Go/LosePanel").gameObject.activeSelf);
        Assert.Equal(coins.ToString(), Host.Text("VicPanel", "BG/Go/Reward/Text"));
        // The player's row number equals the place, and row 1 holds whoever leads Runners.
        Assert.Equal("Player0", Host.Text("VicPanel", "BG/Go/playerList/Row" + place + "/Name"));
        Assert.Equal(Runners[0].name, Host.Text("VicPanel", "BG/Go/playerList/Row1/Name"));
        Assert.Equal(coins, PlayerData.Instance.CoinNum);
        // Winning level 1 makes pLevel 2 and the first two LevelLock entries 1, leaving the third
        // at 0.
        Assert.Equal(2, PlayerData.Instance.pLevel);
        Assert.Equal(new[] { 1, 1, 0 }, PlayerData.Instance.LevelLock.Take(3));
        // Reloading from the directory named by PERSISTENT_DATA_PATH shows the coins were saved,
        // not only held in memory.
        Host.Fresh(System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Assert.Equal(coins, PlayerData.Instance.CoinNum);
    }

    [Fact]
    public void AnAiFinishingTwiceFirstLosesTheRace()
    {
        Host.StartRace();
        Finish(Ai(0));
        // An AI lap leaves the lap text alone, since it counts the player's laps.
        Assert.Equal("0 / 2", Host.Text("GamePanel", "Quan/Text"));
        Finish(Ai(0));
        // An AI's second finish ends the race as a loss: pLevel stays 1 and LevelLock[1] stays 0.
        Assert.True(Host.Shown("VicPanel"));
        Assert.True(Host.Part("VicPanel", "BG/Go/LosePanel").gameObject.activeSelf);
        Assert.False(Host.Part("VicPanel", "BG/Go/WinPanel").gameObject.activeSelf);
        Assert.Equal(1, PlayerData.Instance.pLevel);
        Assert.Equal(0, PlayerData.Instance.LevelLock[1]);
    }

    [Fact]
    public void ResultsNextAgainAndMain()
    {
        Host.StartRace();
        Finish(Host.Player);
        Finish(Host.Player);
        // Next hides the results, loads level 2 in place of level 1 and resets the lap text.
        Host.Click("BtnNext");
        Assert.False(Host.Shown("VicPanel"));
        Assert.True(Host.Shown("GamePanel"));
        Assert.True(Host.Level(2).activeSelf);
        Assert.False(Host.Level(1).activeSelf);
        Assert.Equal("0 / 2", Host.Text("GamePanel", "Quan/Text"));

        // Waits past the countdown so the AI finishes below count.
        Host.Wait(2.3f);
        Finish(Ai(0));
        Finish(Ai(0));
        // Again replays level 2 with all three runners back and the AI lap count quanNum at zero.
        Host.Click("BtnAgain");
        Assert.False(Host.Shown("VicPanel"));
        Assert.True(Host.Level(2).activeSelf);
        Assert.Equal(3, Runners.Count);
        Assert.Equal(0, Ai(0).transform.Find("RightBox").GetComponent<PlayerBox>().quanNum);

        Host.Wait(2.3f);
        Finish(Ai(0));
        Finish(Ai(0));
        // Main leaves no active root named Level... or carrying DisRecord.
        Host.Click("BtnMain");
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Shown("VicPanel"));
        Assert.DoesNotContain(EngineLoop.Roots, r => r.activeSelf && (r.name.StartsWith("Level") || r.GetComponent<DisRecord>() != null));

        // Winning the last level keeps it the current one, and Next starts it again.
        PlayerData.Instance.pLevel = 10;
        Host.Click("BtnStart");
        Host.Wait(2.3f);
        Finish(Host.Player);
        Finish(Host.Player);
        // Winning level 10 leaves pLevel at 10, and Next reloads Level10.
        Assert.Equal(10, PlayerData.Instance.pLevel);
        Host.Click("BtnNext");
        Assert.True(Host.Level(10).activeSelf);
        Assert.Equal(10, PlayerData.Instance.pLevel);
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsContinueRestartOrLeave()
    {
        Host.StartRace();
        // Pausing sets timeScale to 0; BtnCon sets it back to 1 and hides PausePanel.
        Host.Click("BtnPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.Shown("PausePanel"));
        Host.Click("BtnCon");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Host.Shown("PausePanel"));

        Finish(Host.Player);
        Host.Click("BtnPause");
        // Again from the pause panel restores time and clears the one lap finished just before,
        // both in the text and in quanNum.
        Host.Click("BtnAgain");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Host.Shown("PausePanel"));
        Assert.Equal("0 / 2", Host.Text("GamePanel", "Quan/Text"));
        Assert.Equal(0, Host.Player.transform.Find("RightBox").GetComponent<PlayerBox>().quanNum);

        Host.Click("BtnPause");
        // Main from pause hides both game panels and unloads level 1.
        Host.Click("BtnMain");
        Assert.True(Host.Shown("MainPanel"));
        Assert.False(Host.Shown("GamePanel"));
        Assert.False(Host.Shown("PausePanel"));
        Assert.False(Host.Level(1).activeSelf);
    }

    [Theory]
    [InlineData(100, true)]
    [InlineData(0, false)]
    public void AiEnteringTheRunZoneJumpsByItsRange(int range, bool jumps)
    {
        Host.StartRace();
        // The level's RunCollider range decides whether an AI touching it jumps: with 100 it ends
        // in Jump1, with 0 it stays in Run.
        GameObject zone = Host.Level(1).transform.Find("RunCollider").gameObject;
        zone.GetComponent<RunCollider>().range = range;
        GameObject ai = Ai(0);
        Animator animator = ai.transform.GetChild(0).GetComponent<Animator>();
        for (int i = 0; i < 20; i++)
        {
            // Twenty contacts, one a frame, give the zone repeated chances before the state is
            // read.
            Host.Trigger(zone, ai);
            Host.Frames(1);
        }
        Assert.Equal(jumps, animator.GetCurrentAnimatorStateInfo(0).IsName("Jump1"));
        Assert.Equal(jumps ? "Jump1" : "Run", animator.GetCurrentAnimatorStateInfo(0).ToString());
    }
}
