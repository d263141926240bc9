/*
 * Each test builds one component on fresh objects and drives it with EngineLoop key presses,
 * direct contacts or touches. It steps frames, then compares position, body velocity, animator
 * state or loaded assets with the component's public tuning values. Expected numbers come from
 * those values and Host.Frame, not from fixed constants, so retuning a field should not break a
 * test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The components that screens don't reach by themselves, set up as a prefab would carry them.
public class PartsTests
{
    // PlayerAI on a fresh object with the body and animator it drives.
    static PlayerAI NewPlayerAi(out Rigidbody body, out Animator animator)
    {
        Host.Fresh();
        GameObject go = new GameObject("Runner");
        body = go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        animator = go.AddComponent<Animator>();
        PlayerAI ai = go.AddComponent<PlayerAI>();
        // Runs the new components' first frame before anything is measured.
        Host.Frames(1);
        return ai;
    }

    static GameObject Zone(string tag)
    {
        GameObject zone = new GameObject(tag);
        zone.tag = tag;
        // The zone's tag equals its name, and the component reacts to the tag.
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone;
    }

    [Fact]
    public void PlayerAiJumpsOnJAndStepsFasterOnAOrNotOnD()
    {
        PlayerAI ai = NewPlayerAi(out Rigidbody body, out Animator animator);
        // Distance moved in one frame at normal speed, Speed × 1/60.
        float step = ai.Speed * Host.Frame;
        float z = ai.transform.position.z;
        Host.Frames(1);
        Assert.Equal(z + step, ai.transform.position.z, 4);
        EngineLoop.PressKey(KeyCode.A);
        Host.Frames(1);
        // After one normal frame at z + step, a frame with A held moves two steps, ending at z + 3
        // steps.
        Assert.Equal(z + 3 * step, ai.transform.position.z, 4);
        EngineLoop.PressKey(KeyCode.D);
        Host.Frames(1);
        // A frame with D held moves nothing.
        Assert.Equal(z + 3 * step, ai.transform.position.z, 4);
        EngineLoop.PressKey(KeyCode.J);
        Host.Frames(1);
        Assert.Equal("Jump1", animator.GetCurrentAnimatorStateInfo(0).ToString());
        // A jump sets the vertical velocity straight to JumpNum.
        Assert.Equal(ai.JumpNum, body.velocity.y, 3);
        Host.Wait(0.2f);
        // 0.2 s later the body is rising faster than the jump speed, and by 0.7 s it is falling.
        Assert.True(body.velocity.y > ai.JumpNum);
        Host.Wait(0.5f);
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void PlayerAiZonesSetItsSpeedDirectionAndLift()
    {
        PlayerAI ai = NewPlayerAi(out Rigidbody body, out Animator animator);
        Transform t = ai.transform;
        // Contacts are delivered at once, without a frame; only Step advances time.
        void Enter(string tag) => EngineLoop.Contact(ai.gameObject, Zone(tag), "OnTriggerEnter");
        float Step()
        {
            float z = t.position.z;
            Host.Frames(1);
            // Turns one frame's z movement into units per second, so it can be compared with the
            // speed fields.
            return (t.position.z - z) / Host.Frame;
        }

        Enter("Sha");
        Assert.Equal(ai.ShaSpeed, Step(), 3);
        EngineLoop.PressKey(KeyCode.J);
        Host.Frames(1);
        // Jumping while in sand uses ShaHightNum instead of JumpNum.
        Assert.Equal(ai.ShaHightNum, body.velocity.y, 3);
        Enter("shaOut");
        Assert.Equal(ai.Speed, Step(), 3);
        Enter("add");
        // The add zone makes the body kinematic until its exit message.
        Assert.True(body.isKinematic);
        Assert.Equal(ai.addSpeed, Step(), 3);
        EngineLoop.Contact(ai.gameObject, Zone("add"), "OnTriggerExit");
        Assert.False(body.isKinematic);
        Enter("Ground");
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal("Run", animator.GetCurrentAnimatorStateInfo(0).ToString());
        Assert.Equal(ai.Speed, Step(), 3);
        Enter("TanHuang");
        Assert.Equal("Jump1", animator.GetCurrentAnimatorStateInfo(0).ToString());
        // A spring zone sets vertical velocity to StringNum × fixedDeltaTime and plays the jump
        // state.
        Assert.Equal(ai.StringNum * Time.fixedDeltaTime, body.velocity.y, 3);
        Enter("Wall");
        // A wall met on the ground reverses the run and mirrors the z scale.
        Assert.Equal(-ai.Speed, Step(), 3);
        Assert.True(t.localScale.z < 0);
        // Leaving the ground first makes the next wall contact a fall instead of a turn, with no z
        // movement.
        EngineLoop.Contact(ai.gameObject, Zone("Ground"), "OnTriggerExit");
        Enter("Wall");
        Assert.Equal("DownLeft", animator.GetCurrentAnimatorStateInfo(0).ToString());
        Assert.Equal(-100 * Time.fixedDeltaTime, body.velocity.y, 3);
        Assert.Equal(0, Step(), 3);
    }

    [Fact]
    public void PlayerMStartsOnAJumpsOnSpaceTurnsAtWallsAndSlidesThreeTimesAsFast()
    {
        Host.Fresh();
        GameObject go = new GameObject("PlayerM");
        Rigidbody body = go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        PlayerM player = go.AddComponent<PlayerM>();
        player.speed = 6;
        player.JumpHight = 3000;
        player.zhongli = -30;
        Host.Frames(1);
        // zhongli becomes the global gravity's y.
        Assert.Equal(new Vector3(0, -30, 0), Physics.gravity);
        EngineLoop.Contact(go, Zone("Hua"), "OnCollisionEnter");
        Host.Frames(1);
        // Without A the player has not started, so the contact moves nothing.
        Assert.Equal(0, go.transform.position.x, 4);
        EngineLoop.PressKey(KeyCode.A);
        Host.Frames(1);
        // At speed 6, one frame covers 6 / 60 = 0.1 units along x.
        Assert.Equal(6 * Host.Frame, go.transform.position.x, 4);
        EngineLoop.PressKey(KeyCode.Space);
        Host.Frames(1);
        // The jump velocity is JumpHight × fixedDeltaTime².
        Assert.Equal(3000 * Time.fixedDeltaTime * Time.fixedDeltaTime, body.velocity.y, 3);
        float x = go.transform.position.x;
        EngineLoop.Contact(go, Zone("Hua"), "OnCollisionEnter");
        Host.Frames(1);
        // Touching Hua while running moves three times as fast: 18 / 60 = 0.3 units per frame.
        Assert.Equal(x + 18 * Host.Frame, go.transform.position.x, 4);
        x = go.transform.position.x;
        EngineLoop.Contact(go, Zone("Wall"), "OnCollisionEnter");
        Host.Frames(1);
        // The wall frame stops the player, and the next Space sends it back the other way at
        // normal speed.
        Assert.Equal(x, go.transform.position.x, 4);
        EngineLoop.PressKey(KeyCode.Space);
        Host.Frames(1);
        Assert.Equal(x - 6 * Host.Frame, go.transform.position.x, 4);
    }

    [Fact]
    public void PlayerChangeCopiesMaterial1OntoItsModel()
    {
        Host.Fresh();
        GameObject go = new GameObject("Role");
        GameObject model = new GameObject("Model");
        model.transform.SetParent(go.transform);
        Material worn = new Material();
        model.AddComponent<SkinnedMeshRenderer>().materials = new[] { worn };
        PlayerChange change = go.AddComponent<PlayerChange>();
        change.material1 = new Material();
        change.material1.color = new Color(1, 0, 0);
        Host.Frames(1);
        // The component copies material1's colour onto the model's existing material, not a new
        // one.
        Assert.Equal(new Color(1, 0, 0), worn.color);
    }

    [Fact]
    public void AnimControllerSetsTheFlagAndLapsCountOnFinish()
    {
        Host.Fresh();
        Animator animator = new GameObject("Anim").AddComponent<Animator>();
        AnimController.Instance.PlayAnim(animator, "Run");
        // PlayAnim sets the named bool and leaves the others false.
        Assert.True(animator.GetBool("Run"));
        Assert.False(animator.GetBool("Jump"));

        GameObject go = new GameObject("Runner");
        go.AddComponent<BoxCollider>();
        RocordQuanNum laps = go.AddComponent<RocordQuanNum>();
        EngineLoop.Contact(go, Zone("Wall"), "OnCollisionEnter");
        // One Wall contact sets the count to 1, and each Finish contact adds one, giving 3.
        Assert.Equal(1, laps.quanNum);
        EngineLoop.Contact(go, Zone("Finish"), "OnCollisionEnter");
        EngineLoop.Contact(go, Zone("Finish"), "OnCollisionEnter");
        Assert.Equal(3, laps.quanNum);
    }

    [Fact]
    public void JoystickThumbFollowsATouchWithinItsRadiusWhilePressed()
    {
        Host.Fresh();
        Camera camera = UIManage.Instance.pCamera2D;
        GameObject pad = new GameObject("Joystick");
        // Passing false keeps the local values, so the pad sits 10 units in front of the canvas.
        pad.transform.SetParent(UIManage.Instance.pCanvas.transform, false);
        pad.transform.localPosition = new Vector3(0, 0, 10);
        GameObject thumb = new GameObject("Thumb");
        thumb.transform.SetParent(pad.transform, false);
        new GameObject("Image").AddComponent<Image>().transform.SetParent(thumb.transform, false);
        JoystickThumb joystick = thumb.AddComponent<JoystickThumb>();
        joystick.m_fRadius = 1;
        Host.Frames(1);
        Vector3 center = camera.WorldToScreenPoint(pad.transform.position);
        // Screen pixels per world unit for the orthographic camera. For example, 600 pixels high
        // with size 5 gives 60.
        float pixelsPerUnit = camera.pixelHeight / (2 * camera.orthographicSize);

        EngineLoop.SetTouches(new Touch { position = new Vector2(center.x + 0.5f * pixelsPerUnit, center.y), phase = TouchPhase.Moved });
        Host.Frames(1);
        // Touches move the thumb only while pressed.
        Assert.Equal(Vector3.zero, thumb.transform.localPosition);
        joystick.OnPress(true);
        Host.Frames(1);
        // Half a unit right is inside radius 1, so the thumb and pDir take the offset unchanged.
        Assert.True(new Vector3(0.5f, 0, 0) == thumb.transform.localPosition);
        Assert.True(new Vector3(0.5f, 0, 0) == joystick.pDir);
        EngineLoop.SetTouches(new Touch { position = new Vector2(center.x + 3 * pixelsPerUnit, center.y + 3 * pixelsPerUnit), phase = TouchPhase.Moved });
        Host.Frames(1);
        // A touch at (3, 3) units is clamped to length 1 at 45°, giving 1/√2 ≈ 0.7071 on each
        // axis. Screen y maps to pDir.z.
        Assert.Equal(1, thumb.transform.localPosition.magnitude, 3);
        Assert.Equal(0.7071f, joystick.pDir.x, 3);
        Assert.Equal(0.7071f, joystick.pDir.z, 3);
        joystick.OnPress(false);
        // Releasing snaps the thumb back and clears the direction.
        Assert.Equal(Vector3.zero, thumb.transform.localPosition);
        Assert.Equal(Vector3.zero, joystick.pDir);
    }

    [Fact]
    public void RenderIdleUnitShowsModelsThroughACameraTextureAndReleasesThem()
    {
        Host.Fresh();
        GameObject image = new GameObject("Preview");
        // The image's sizeDelta fixes the render texture's size.
        image.AddComponent<RectTransform>().sizeDelta = new Vector2(256, 128);
        RawImage raw = image.AddComponent<RawImage>();
        RenderIdleUnit unit = new RenderIdleUnit(raw);
        RenderTexture texture = (RenderTexture)raw.texture;
        Assert.Equal(256, texture.width);
        Assert.Equal(128, texture.height);
        Camera camera = unit.pRenderTexObj.pCamera;
        Assert.Same(texture, camera.targetTexture);
        Assert.True(camera.orthographic);
        Transform root = GameObject.Find("RenderTextureRoot").transform;
        Assert.Same(root, camera.transform.parent);

        // An unknown id yields null instead of an animator.
        Assert.Null(unit.AddIdle(99, Vector3.zero));
        Animator animator = unit.AddIdle(1, new Vector3(0, 1, 0));
        Assert.Same(unit.pIdleTrans.GetChild(0).GetComponent<Animator>(), animator);
        Assert.Equal("1", unit.GetIdleName());
        Assert.Same(root, unit.pIdleTrans.parent.parent);
        unit.ShowCar("1", Vector3.zero, new Vector3(2, 2, 2));
        Assert.Equal(new Vector3(2, 2, 2), unit.pIdleTrans.parent.localScale);
        Transform idles = unit.pIdleTrans.parent;

        unit.ReleaseSourse();
        Host.Frames(1);
        // After ReleaseSourse and one frame, the camera, texture and idle holder are destroyed and
        // compare equal to null.
        Assert.True(camera == null);
        Assert.True(texture == null);
        Assert.True(idles == null);
    }

    [Fact]
    public void ObjectLoaderLoadsEachKindByPathAndNullForAMissingOne()
    {
        Host.Fresh();
        ResGameObject prefab = ObjectLoader.LoadGameObject("Prefabs/Player");
        Assert.Equal("Player", prefab.pGameObject.name);
        // LoadGameObject places a copy in the scene, separate from the loaded prefab.
        Assert.NotSame(prefab.pPrefab, prefab.pGameObject);
        Assert.Contains(prefab.pGameObject, EngineLoop.Roots);
        GameObject instance = prefab.pGameObject;
        prefab.ReleaseGameObject();
        Host.Frames(1);
        Assert.True(instance == null);
        // With false it loads the prefab but places no copy.
        Assert.Null(ObjectLoader.LoadGameObject("Prefabs/Player", false).pGameObject);
        Assert.Equal(4, ObjectLoader.LoadTexture2D("Test/texture").pTexture.width);
        Assert.NotNull(ObjectLoader.LoadMaterial("Test/material").pMaterial);
        Assert.Equal("hello", ObjectLoader.LoadTextAsset("Test/text").pText.text);
        Sprite blank = ObjectLoader.LoadSprite("Image/blank").pSprite;
        Assert.NotNull(blank);
        Assert.IsType<SpriteHolder>(ObjectLoader.LoadScriptableObject("Image/GamePanel/mz").pScriptableObject);
        // The mz and kl holders both resolve to the blank sprite.
        Assert.Same(blank, ObjectLoader.GetSpriteBySpriteHolder("Image/GamePanel/mz"));
        Assert.Same(blank, RCUILogic.GetSprite("Image/GamePanel/kl"));

        // A missing path, or a path holding another kind of asset, gives null instead of a holder.
        Assert.Null(ObjectLoader.LoadGameObject("Prefabs/None"));
        Assert.Null(ObjectLoader.LoadTexture2D("Test/none"));
        Assert.Null(ObjectLoader.LoadMaterial("Test/texture"));
        Assert.Null(ObjectLoader.LoadTextAsset("Test/none"));
        Assert.Null(ObjectLoader.LoadSprite("Test/texture"));
        Assert.Null(ObjectLoader.LoadScriptableObject("Image/blank"));
        Assert.Null(ObjectLoader.GetSpriteBySpriteHolder("Image/none"));
    }
}
