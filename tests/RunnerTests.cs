/*
 * Tests each runner behaviour on a single spawned prefab, once as the player and once as an AI,
 * with contacts sent through EngineLoop.Contact instead of a built level. Make resets the world,
 * spawns the camera manager and the prefab, then calls Init(1) and StartMove on its motor, kept as
 * dynamic so one test body reaches the same members on either type. Box, Ground and Child build
 * bare tagged colliders and marker children for the runner to meet. Expected velocities are worked
 * from the motor's own Walk and Air values times dt, so they follow any tuning change.
 */
using UnityEngine;
using Xunit;

// PlayerMotor (the player) and PlayerMonoAI (the AI runners) on their prefabs, with the contacts a
// level would report. One fixed step a frame.
public class RunnerTests
{
    GameObject runner;
    Rigidbody body;
    Animator animator;
    /// <summary>
    /// dynamic so Walk, Air, isGround, Init, StartMove and InputJump resolve at run time on
    /// whichever motor type the prefab has.
    /// </summary>
    dynamic motor;
    float dt = Host.Frame;

    void Make(string kind)
    {
        Host.Fresh();
        Time.fixedDeltaTime = Host.Frame;
        Object.Instantiate(Resources.Load<GameObject>("UI/CameraManger"));
        runner = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + kind));
        body = runner.GetComponent<Rigidbody>();
        animator = runner.transform.GetChild(0).GetComponent<Animator>();
        // Cast to object so ?? can combine two unrelated component types into one value.
        motor = (object)runner.GetComponent<PlayerMotor>() ?? runner.GetComponent<PlayerMonoAI>();
        motor.Init(1);
        motor.StartMove();
        // One frame so StartMove has taken effect before the test acts.
        Host.Frames(1);
    }

    string State
    {
        get { return animator.GetCurrentAnimatorStateInfo(0).ToString(); }
    }

    void Jump()
    {
        // One frame after InputJump so the jump has been applied before anything is asserted.
        motor.InputJump();
        Host.Frames(1);
    }

    void Hit(GameObject other, string message)
    {
        // Delivers the named physics message for a contact between the runner and other, as a
        // level would.
        EngineLoop.Contact(runner, other, message);
    }

    static GameObject Box(string name, string tag, Vector3 position, bool trigger)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 4);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Ground(float y)
    {
        GameObject ground = Box("Ground", "Ground", new Vector3(0, y, 0), false);
        // 20 wide so it reaches well past the runner on either side of x 0.
        ground.GetComponent<BoxCollider>().size = new Vector3(20, 1, 4);
        return ground;
    }

    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        GameObject child = new GameObject(name);
        // false keeps the child's local values, so localPosition is relative to the parent.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = local;
        return child;
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void LandingWhereTheDownwardRayFindsGroundRuns(string kind)
    {
        Make(kind);
        Jump();
        Assert.Equal("Jump1", State);
        // Ground at y -5 is touched but not counted as landing; at -0.5 it is, so the runner is
        // grounded and back in Run.
        GameObject ground = Ground(-5);
        Hit(ground, "OnCollisionEnter");
        Assert.False(motor.isGround);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        Hit(ground, "OnCollisionEnter");
        Assert.True(motor.isGround);
        Assert.Equal("Run", State);
        Host.Frames(1);
        // Running x velocity is Walk.speed * dt.
        Assert.Equal(motor.Walk.speed * dt, body.velocity.x, 3);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void WallInTheAirSlidesAndTheNextJumpTurnsAway(string kind)
    {
        Make(kind);
        Jump();
        // A wall met in the air starts JumpRightA and stops x motion; the next jump flips
        // localScale.x negative and runs at -speed * dt.
        Hit(Box("Wall", "Wall", new Vector3(1.5f, 1, 0), false), "OnCollisionEnter");
        Assert.Equal("JumpRightA", State);
        Host.Frames(1);
        Assert.Equal(0, body.velocity.x, 3);
        Jump();
        Assert.Equal("Jump1", State);
        Assert.True(runner.transform.localScale.x < 0);
        Assert.Equal(-motor.Walk.speed * dt, body.velocity.x, 3);
    }

    [Theory]
    [InlineData("Player", "RopeRight", 1)]
    [InlineData("Player", "RopeLeft", -1)]
    [InlineData("AI", "RopeRight", 1)]
    [InlineData("AI", "RopeLeft", -1)]
    public void RopeIsClimbedAndLeftWithAJumpAtTheTop(string kind, string tag, int facing)
    {
        Make(kind);
        // Rope at (2, 3) under a Ropes parent, with a Top marker 3 units above.
        GameObject rope = Box("Rope", tag, new Vector3(2, 3, 0), true);
        rope.transform.SetParent(new GameObject("Ropes").transform);
        GameObject top = Child(rope, "Top", new Vector3(0, 3, 0));
        // Entering snaps the runner to the rope's x of 2 and it then climbs straight up at
        // Air.RopeUp * dt.
        Hit(rope, "OnTriggerEnter");
        Assert.Equal(2, runner.transform.position.x, 3);
        Assert.Equal("RopeUpA", State);
        Host.Frames(1);
        Assert.Equal(new Vector3(0, motor.Air.RopeUp * dt, 0), body.velocity);
        // Half a unit under Top is far enough: the runner leaves in RopeUpB with 0.7 of jumpSpeed
        // added to the climb speed, facing scale 1.5 for RopeRight or -1.5 for RopeLeft.
        runner.transform.position = top.transform.position + Vector3.down * 0.5f;
        Host.Frames(1);
        Assert.Equal("RopeUpB", State);
        Assert.Equal(motor.Air.RopeUp * dt + motor.Walk.jumpSpeed * 0.7f, body.velocity.y, 3);
        Assert.Equal(facing * 1.5f, runner.transform.localScale.x);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void RopeDownLowersTheRunner(string kind)
    {
        Make(kind);
        // Snaps to the rope's x of 1 and moves down at Air.RopeDown * dt.
        Hit(Box("RopeDownRight", "RopeDown", new Vector3(1, 1, 0), true), "OnTriggerEnter");
        Assert.Equal(1, runner.transform.position.x, 3);
        Assert.Equal("RopeDown2", State);
        Host.Frames(1);
        Assert.Equal(new Vector3(0, -motor.Air.RopeDown * dt, 0), body.velocity);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void SpringLaunchesAHighJumpWithNoSecondJump(string kind)
    {
        Make(kind);
        // The spring sets vertical speed straight to tanhuangSpeed; next frame forward speed is
        // 0.8 of running, and a jump after that leaves only two gravity steps.
        Hit(Box("Spring", "TanHuang", new Vector3(0, 0, 0), true), "OnTriggerEnter");
        Assert.Equal(motor.Walk.tanhuangSpeed, body.velocity.y, 3);
        Assert.Equal("Jump1", State);
        Host.Frames(1);
        Assert.Equal(motor.Walk.speed * dt * 0.8f, body.velocity.x, 3);
        Jump();
        Assert.Equal(motor.Walk.tanhuangSpeed - 2 * motor.Air.Gravity, body.velocity.y, 3);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void SwingHoldsTheRunnerUnderItsPoint(string kind)
    {
        Make(kind);
        GameObject swing = Box("Swing", "Swing", new Vector3(3, 4, 0), true);
        // Point sits at (3, 5), one unit over the runner's hold at (3, 4); moving it to (4, 4.5)
        // moves the runner to (4, 3.5).
        GameObject point = Child(swing, "point", new Vector3(0, 1, 0));
        Hit(swing, "OnTriggerEnter");
        Assert.Equal("Swing", State);
        Host.Frames(1);
        Assert.Equal(new Vector3(3, 4, 0), runner.transform.position);
        point.transform.position = new Vector3(4, 4.5f, 0);
        Host.Frames(1);
        Assert.Equal(new Vector3(4, 3.5f, 0), runner.transform.position);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void SandSlowsTheRunnerAndRefusesTheSecondJump(string kind)
    {
        Make(kind);
        GameObject sand = Box("Sand", "Sha", new Vector3(0, 0, 0), true);
        // Enter then Stay keeps the runner in sand, where x speed is scaled by shaSpeed.
        Hit(sand, "OnTriggerEnter");
        Hit(sand, "OnTriggerStay");
        Host.Frames(1);
        Assert.Equal(motor.Walk.speed * dt * motor.Walk.shaSpeed, body.velocity.x, 3);
        float y = body.velocity.y;
        Jump();
        Assert.Equal("Silt", State);
        // One frame of gravity plus jumpSpeed scaled by shaJumpSpeed, in Silt; the next jump adds
        // nothing.
        Assert.Equal(y - motor.Air.Gravity + motor.Walk.jumpSpeed * motor.Walk.shaJumpSpeed, body.velocity.y, 3);
        y = body.velocity.y;
        Jump();
        Assert.Equal(y - motor.Air.Gravity, body.velocity.y, 3);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void SlideRunsAtOnePointEightTimesTheSpeedTheWayItFaces(string kind)
    {
        Make(kind);
        GameObject slide = Box("Slide", "Hua", new Vector3(0, 0, 0), false);
        // The slide's yaw picks the way: 180 slides toward +x at 1.8 times speed, 0 toward -x.
        slide.transform.localEulerAngles = new Vector3(0, 180, 0);
        Hit(slide, "OnCollisionEnter");
        Assert.Equal("DownA1", State);
        Host.Frames(1);
        Assert.Equal(motor.Walk.speed * dt * 1.8f, body.velocity.x, 3);
        slide.transform.localEulerAngles = Vector3.zero;
        Hit(slide, "OnCollisionEnter");
        Host.Frames(1);
        Assert.Equal(-motor.Walk.speed * dt * 1.8f, body.velocity.x, 3);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("AI")]
    public void DirectionMarkerTurnsTheRunnerOnceItHasLanded(string kind)
    {
        Make(kind);
        Jump();
        // A DirLeft marker met in the air does nothing until landing; the turn comes between 0.25
        // and 0.35 s after the ground contact.
        Hit(Box("DirLeft", "Untagged", new Vector3(0, 1, 0), true), "OnTriggerEnter");
        Host.Frames(1);
        Assert.True(body.velocity.x > 0);
        Hit(Ground(-0.5f), "OnCollisionEnter");
        Host.Wait(0.25f);
        Assert.True(body.velocity.x > 0);
        Host.Wait(0.1f);
        Assert.Equal(-motor.Walk.speed * dt, body.velocity.x, 3);
        Assert.True(runner.transform.localScale.x < 0);
    }

    [Theory]
    [InlineData("Player", "ClimbBox")]
    [InlineData("AI", "ClimbBox2")]
    public void ClimbOnTheClimbBoxStartsTheRopeSlide(string kind, string climbBox)
    {
        Make(kind);
        GameObject climb = Box("Slope", "Climb", new Vector3(0, 2, 0), true);
        GameObject end = Child(climb, "End", new Vector3(-5, 0, 0));
        // The contact comes from the child named climbBox, which differs between the two prefabs.
        EngineLoop.Contact(runner.transform.Find(climbBox).gameObject, climb, "OnTriggerEnter");
        Assert.Equal("RopeDownA", State);
        // RopeDownA starts at -30 * dt in x and after one frame reaches -(30 + HuaRope) * dt; one
        // unit past End the runner jumps at 1.5 times jumpSpeed, facing left.
        Assert.Equal(-30 * dt, body.velocity.x, 3);
        Host.Frames(1);
        Assert.Equal(-(30 + motor.Air.HuaRope) * dt, body.velocity.x, 3);
        runner.transform.position = end.transform.position + Vector3.right;
        Host.Frames(1);
        Assert.Equal("Jump1", State);
        Assert.Equal(motor.Walk.jumpSpeed * 1.5f, body.velocity.y, 3);
        Assert.True(runner.transform.localScale.x < 0);
    }
}
