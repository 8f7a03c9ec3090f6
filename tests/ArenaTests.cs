/*
 * Drives the arena game frame by frame: each test builds the world with ArenaScene.Build, most
 * start a host, then set keys, axes and mouse input, advance time with Host.Step and assert on the
 * scripts' fields, the static unit lists and the network state. The step counts fit 0.02 s a step:
 * the 0.5 s shield delay passes after 26 steps and the once-a-second board refresh within 52.
 * Within a step stat regeneration comes before the scripts' own checks, so a value set just before
 * a step has already gained its regen when it is checked. Errors logged meanwhile are collected,
 * and several tests end by asserting none were logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : IDisposable
{
    // Errors and exceptions the scripts log (the frame loop catches what they throw).
    readonly List<string> m_errors = new List<string>();

    /// <summary>
    /// xUnit builds a fresh instance for each test, so the handler is added per test and removed
    /// again in Dispose; without the removal, handlers from earlier tests would stay attached to
    /// the static event.
    /// </summary>
    public ArenaTests()
    {
        Application.logMessageReceived += Log;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Log;
    }

    /// <summary>
    /// Only entries of type Error are kept; other log types are ignored.
    /// </summary>
    void Log(string text, string stack, LogType type)
    {
        if (type == LogType.Error)
            m_errors.Add(text);
    }

    static T C<T>(GameObject go)
    {
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Both values are rounded to three decimals before comparing, so float drift such as 50.1
    /// against 50.100002 still passes.
    /// </summary>
    static void Near(float expected, float actual)
    {
        Assert.Equal(expected, actual, 3);
    }

    /// <summary>
    /// Passing true includes inactive Text children; the order follows the hierarchy, so the first
    /// entry is the column's top row.
    /// </summary>
    static string[] Texts(GameObject column)
    {
        return column.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
    }

    [Fact]
    public void MenuHostJoinAndExit()
    {
        ArenaScene.World w = ArenaScene.Build();
        Assert.True(w.Menu.activeSelf);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        GameObject p = w.StartHost();
        Assert.True(NetworkServer.active && NetworkClient.active);
        Assert.True(C<NetworkIdentity>(p).isLocalPlayer);
        Assert.False(w.Menu.activeSelf);

        // Host again: the running host is stopped first, its player replaced.
        w.Net.StartupHost();
        // One step lets the restart finish: the old player object is destroyed, so p compares
        // equal to null, and a new clone exists.
        Host.Step();
        Assert.True(p == null);
        Assert.NotNull(GameObject.Find("Player(Clone)"));
        Assert.True(NetworkServer.active);

        w.Net.StopHost();
        SceneManager.LoadScene(0);
        Assert.True(w.Menu.activeSelf);
        w.Address.text = "127.0.0.1";
        // networkPort is set to 1 on purpose: the join is still expected to target port 7777 at
        // the typed address.
        w.Net.networkPort = 1;
        w.Net.JoinGame();
        Assert.True(NetworkClient.active);
        Assert.Equal("127.0.0.1:7777", w.Net.client.serverIp + ":" + w.Net.client.serverPort);
        w.Net.ExitGame();
        Assert.True(Host.quitRequested);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void PlayerMovesTurnsJumpsAttacksAndLeaves()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        PlayerControl pc = C<PlayerControl>(p);
        CharacterStats s = C<CharacterStats>(p);
        Rigidbody rb = C<Rigidbody>(p);
        Assert.True(pc.m_camera.activeSelf && pc.PlayerUIGOInst.activeSelf);
        Assert.False(pc.m_barOfHpOnTheHead.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // The collision-stay message makes the player count as standing on something, which
        // movement and jumping here depend on.
        w.Touch(p, "OnCollisionStay");
        Input.SetAxis("Vertical", 1);
        // Ten steps of full forward input must build speed above 3 along z and carry the player
        // past z = 0.5.
        Host.Step(10);
        Assert.True(rb.velocity.z > 3 && p.transform.position.z > 0.5f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Mouse X", 1);
        Host.Step();
        // One step of Mouse X = 1 turns the yaw by exactly 4 degrees.
        Assert.Equal(4f, p.transform.eulerAngles.y, 3);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Jump", 1);
        Host.Step();
        Input.SetAxis("Jump", 0);
        // The jump sets vertical speed to 7 and costs 15 stamina: regen first caps 100 + 0.2 at
        // 100, then 100 - 15 = 85.
        Assert.Equal(7f, rb.velocity.y, 3);
        Assert.Equal(85f, s.m_st, 3);

        // The swing costs 35 (after the frame's regen of 0.2); the press itself gives 1 back.
        Input.SetMouseButton(0, true);
        Host.Step();
        Assert.True(C<ModuleAnimator>(p).m_skeleton.GetBool("isAttack"));
        Assert.Equal(51.2f, s.m_st, 3);
        Input.SetMouseButton(0, false);
        // Sixteen more steps (17 with the press step, 0.34 s) outlast the 0.3 s swing display, so
        // the attack flag is cleared.
        Host.Step(16);
        Assert.False(C<ModuleAnimator>(p).m_skeleton.GetBool("isAttack"));

        // Another player's copy shows its HP bar and gives up the camera.
        GameObject other = UnityEngine.Object.Instantiate(w.Net.playerPrefab);
        Host.Step();
        PlayerControl oc = C<PlayerControl>(other);
        Assert.True(oc.m_barOfHpOnTheHead.activeSelf);
        Assert.Equal("EnemyCam", oc.m_camera.name);
        Assert.False(oc.PlayerUIGOInst.activeSelf);

        // X makes the local player leave: its object is destroyed, the static player list emptied,
        // the server stopped and the cursor released.
        Input.SetKey(KeyCode.X, true);
        Host.Step();
        Assert.True(p == null);
        Assert.Empty(SystemUnits.m_playerSkeletons);
        Assert.False(NetworkServer.active);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // On a client the bar follows the copy's HP.
        w.Net.StartClient();
        C<CharacterStats>(other).m_hp = 40;
        Host.Step();
        Assert.Equal(40f, oc.m_mySliderOfHP.value);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void StatsDefaultRegenShieldDrainAddAndSync()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        CharacterStats s = C<CharacterStats>(p);
        // Defaults: hp, mp and stamina at 100, run speed 7, a swing costs 35 stamina and the
        // shield drains 0.5 mp per step.
        Assert.Equal((100f, 100f, 100f, 7f, 35f, 0.5f), (s.m_hp, s.m_mp, s.m_st, s.m_runSpeed, s.m_attackStConsumption, s.m_MSMPConsumption));

        s.m_hp = s.m_mp = s.m_st = 50;
        Host.Step();
        // At half stamina the run speed is expected at 3.5, half of 7. Regen per step is 0.1 hp,
        // 0.1 mp and 0.2 stamina.
        Near(3.5f, s.m_runSpeed);
        Near(50.1f, s.m_hp);
        Near(50.1f, s.m_mp);
        Near(50.2f, s.m_st);
        s.m_isMagicShieldActive = true;
        Host.Step();
        // With the shield on, mp goes 50.1 + 0.1 regen - 0.5 drain = 49.7.
        Near(49.7f, s.m_mp);

        // A client's command only spends: the 20 hp it asks for is not given.
        s.CmdAddHp(20);
        // hp stays at 50.2 (two steps of regen from 50), mp 49.7 - 9.7 = 40, and stamina 50.4 - 50
        // = 0.4.
        s.CmdAddMp(-9.7f);
        s.CallCmdAddSt(-50);
        Near(50.2f, s.m_hp);
        Near(40f, s.m_mp);
        Near(0.4f, s.m_st);

        // A copy that a client sees asks the host for its stats through the local player.
        GameObject bot = w.SpawnBots()[0];
        CharacterStats b = C<CharacterStats>(bot);
        b.m_hp = 42;
        b.m_runSpeed = 0;
        b.isDirty = true;
        // Afterwards hp keeps the 42 set on it, run speed is back from 0 to 7 and isDirty is
        // cleared.
        PlayerControl.m_singleton.FindHeadLocalAuthorityAndAskToUpdate(bot);
        Assert.Equal((42f, 7f, false), (b.m_hp, b.m_runSpeed, b.isDirty));
        Assert.Empty(m_errors);
    }

    [Fact]
    public void BotsTargetPursueAttackShieldBleedAndJump()
    {
        ArenaScene.World w = ArenaScene.Build();
        w.StartHost();
        GameObject[] bots = w.SpawnBots();
        BotScript white = C<BotScript>(bots[0]);
        BotScript red = C<BotScript>(bots[1]);
        // Bots notice others through a trigger sphere of radius 12.
        Assert.Equal(12f, C<SphereCollider>(bots[0]).radius);
        // 55 steps give both bots time to pick each other as targets and raise their shields.
        Host.Step(55);
        Assert.Same(bots[1], white.m_target);
        Assert.Same(bots[0], red.m_target);
        Assert.True(C<CharacterStats>(bots[0]).m_isMagicShieldActive && C<CharacterStats>(bots[1]).m_isMagicShieldActive);
        Assert.True(C<ModuleAnimator>(bots[0]).MS.activeSelf);

        // They close in, the swing (35 stamina) shows for 0.3 s.
        Animator anim = C<ModuleAnimator>(bots[0]).m_skeleton;
        bool on = false, off = false, ran = false;
        float st = 0;
        // Runs until the first swing has shown and ended, at most 150 steps, noting whether the
        // bot ran on the way and its stamina when the swing began.
        for (int i = 0; i < 150 && !off; i++)
        {
            Host.Step();
            ran |= anim.GetBool("isRunning");
            if (anim.GetBool("isAttack") && !on)
                (on, st) = (true, C<CharacterStats>(bots[0]).m_st);
            off = on && !anim.GetBool("isAttack");
        }
        Assert.True(on && off && ran);
        // The bot had 100 stamina and a swing costs 35, so less than 70 when the swing shows means
        // it was paid.
        Assert.True(st < 70);
        // Swinging requires closing to within 3 units.
        Assert.True(Vector3.Distance(bots[0].transform.position, bots[1].transform.position) <= 3);

        // A target one unit higher or more makes a grounded bot jump.
        Rigidbody rb = C<Rigidbody>(bots[0]);
        C<CharacterStats>(bots[0]).m_st = 100;
        // The target is raised by 2, over the one-unit threshold, and the bot's vertical speed
        // zeroed, so one step must show the jump's speed of 7.
        bots[1].transform.position += Vector3.up * 2;
        rb.velocity = Vector3.zero;
        Host.Step();
        Assert.Equal(7f, rb.velocity.y, 3);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void SpawnerPanelSpawnsAndRemovesBots()
    {
        ArenaScene.World w = ArenaScene.Build();
        w.StartHost();
        // The host sees the spawner's command canvas from the start.
        Assert.True(w.Spawner.m_canvasCommands.activeSelf);
        Input.SetKey(KeyCode.LeftAlt, true);
        Host.Step();
        Assert.True(w.Spawner.m_buttons.activeSelf && Cursor.visible);
        Assert.False(w.Spawner.m_textForHost.activeSelf || PlayerControl.m_isActivePlayerInput);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        w.Spawner.SpawnWhiteBot();
        w.Spawner.SpawnWhiteBot();
        w.Spawner.SpawnRedBot();
        GameObject first = SystemUnits.m_whiteSkeletons[0];
        // White bots appear within 3 units of (20, 0, 0) in x and z, at height 0.
        Vector3 offset = first.transform.position - new Vector3(20, 0, 0);
        Assert.True(Mathf.Abs(offset.x) <= 3 && Mathf.Abs(offset.z) <= 3 && offset.y == 0);
        Host.Step();
        // The score system lists 4 units: the host's player plus the three bots.
        Assert.Equal((2, 1, 4), (SystemUnits.m_whiteSkeletons.Count, SystemUnits.m_redSkeletons.Count, ScoreSystem.m_singleton.m_units.Count));

        w.Spawner.RemoveWhiteBot();
        w.Spawner.RemoveRedBot();
        Host.Step();
        // Removal takes the first bot in the list: the first white bot is destroyed while another
        // moves up to index 0.
        Assert.True(first == null && SystemUnits.m_whiteSkeletons[0] != null);
        Assert.Equal((1, 0, 2), (SystemUnits.m_whiteSkeletons.Count, SystemUnits.m_redSkeletons.Count, ScoreSystem.m_singleton.m_units.Count));

        // Releasing LeftAlt closes the panel and gives input and the locked cursor back to the
        // player.
        Input.SetKey(KeyCode.LeftAlt, false);
        Host.Step();
        Assert.False(w.Spawner.m_buttons.activeSelf || w.Spawner.m_textForHost.activeSelf);
        Assert.True(PlayerControl.m_isActivePlayerInput);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void TabShowsBoardWithOwnAllianceLeftAndRefreshesEachSecond()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        GameObject[] bots = w.SpawnBots();
        // Three kills go to the red bot so the kills column has something to show.
        C<CharacterStats>(bots[1]).m_kills = 3;
        PlayerUI ui = p.GetComponentInChildren<PlayerUI>();
        Assert.False(ui.m_handleScore.activeSelf);
        Input.SetKey(KeyCode.Tab, true);
        Host.Step();
        Assert.True(ui.m_handleScore.activeSelf);
        // Column 0 holds names: each side starts with a "Player" entry, followed on the left by
        // the viewer's own alliance (the player's clone and the white bot) and on the right by the
        // red bot.
        Assert.Equal(new[] { "Player", "Player(Clone)", "BotWhite(Clone)" }, Texts(ui.bb.m_leftListColumn[0]));
        Assert.Equal(new[] { "Player", "BotRed(Clone)" }, Texts(ui.bb.m_rightListColumn[0]));
        Assert.Equal(new[] { "3" }, Texts(ui.bb.m_rightListColumn[2]));
        Assert.Equal("kills", ui.bb.m_rightListColumn[2].GetComponentInChildren<Image>().sprite.name);

        w.Spawner.RemoveWhiteBot();
        // 52 steps pass the once-a-second refresh, after which the removed white bot is gone from
        // the list.
        Host.Step(52);
        Assert.Equal(new[] { "Player", "Player(Clone)" }, Texts(ui.bb.m_leftListColumn[0]));
        Input.SetKey(KeyCode.Tab, false);
        Host.Step();
        Assert.False(ui.m_handleScore.activeSelf);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void CameraModuleZoomsAndPitchesWithinBounds()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        Transform cam = C<ModuleCamera>(p).m_cameraSlot.transform;
        Input.mouseScrollDelta = new Vector2(0, 1);
        Host.Step();
        // A scroll of 1 brings the camera to 5 units from the player; a scroll of 100 stops at the
        // 2-unit minimum.
        Assert.Equal(5f, Vector3.Distance(cam.position, p.transform.position), 3);
        Input.mouseScrollDelta = new Vector2(0, 100);
        Host.Step();
        Assert.Equal(2f, Vector3.Distance(cam.position, p.transform.position), 3);
        Input.mouseScrollDelta = Vector2.zero;
        Input.SetAxis("Mouse Y", -1);
        Host.Step(5);
        // Mouse Y of -1 pitches the camera 2 degrees a step: 10 after 5 steps, and the 20 more
        // stop at the 30-degree limit instead of 50.
        Assert.Equal(10f, cam.eulerAngles.x, 2);
        Host.Step(20);
        Assert.Equal(30f, cam.eulerAngles.x, 2);
    }

    [Fact]
    public void AudioModulePlaysForestWalkAndSwordByListenerDistance()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        ModuleAudio au = C<ModuleAudio>(p);
        // The forest ambience plays from the start at full volume.
        Assert.True(au.m_forestSound.isPlaying);
        Assert.Equal(1f, au.m_forestSound.volume);
        w.Touch(p, "OnCollisionStay");
        Input.SetAxis("Vertical", 1);
        Host.Step(3);
        Assert.True(au.m_audioWalk.isPlaying);
        // Moving while grounded starts the walking sound at volume 0.2.
        Assert.Equal(0.2f, au.m_audioWalk.volume, 3);
        Input.SetAxis("Vertical", 0);
        // Zeroing the velocity as well as the input stops the walking sound within one step.
        C<Rigidbody>(p).velocity = Vector3.zero;
        Host.Step();
        Assert.False(au.m_audioWalk.isPlaying);
        Input.SetMouseButton(0, true);
        Host.Step();
        Assert.Equal(1, au.m_audioSword.oneShotCount);
        // The press plays one sword one-shot, expected at exactly 34/80 of full volume.
        Assert.Equal(34f / 80f, au.m_audioSword.lastOneShotVolume, 3);
    }

    [Fact]
    public void AnimatorModuleRunsAttacksAndFollowsShield()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        ModuleAnimator an = C<ModuleAnimator>(p);
        CharacterStats s = C<CharacterStats>(p);
        Input.SetAxis("Horizontal", 1);
        Host.Step();
        // Sideways input alone counts as running.
        Assert.True(an.m_skeleton.GetBool("isRunning"));
        Input.SetAxis("Horizontal", 0);
        Host.Step();
        Assert.False(an.m_skeleton.GetBool("isRunning"));
        // Calling the command directly sets isAttack on both the skeleton and the weapon
        // animators.
        an.CallCmdSetAttackSkeletonAnimation(true);
        Assert.True(an.m_skeleton.GetBool("isAttack") && an.m_weapon.GetBool("isAttack"));

        // The toggle is shut for m_ShieldOnOffDelay (0.5 s) after each use.
        an.TryToActivateMS();
        // The second call falls inside the delay and is ignored, so the shield stays on.
        an.TryToActivateMS();
        Assert.True(s.m_isMagicShieldActive);
        Host.Step();
        Assert.True(an.MS.activeSelf);
        // 25 more steps (26 since the toggle, 0.52 s) clear the delay, so the next toggle turns
        // the shield off.
        Host.Step(25);
        an.TryToActivateMS();
        Host.Step();
        Assert.False(s.m_isMagicShieldActive || an.MS.activeSelf);

        // Offline the running state is left alone.
        w.Net.StopHost();
        // With no host running the call must not set isRunning.
        an.InvokeSetRunningSkeletonAnimation(true);
        Assert.False(an.m_skeleton.GetBool("isRunning"));
    }

    [Fact]
    public void ParticleModuleBurstsSpawnsBloodAndBleedsByLostHp()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        ModuleParticleSystem ps = C<ModuleParticleSystem>(p);
        // At full hp the bleeding emission is zero.
        Assert.Equal(0f, ps.m_psBleedingSelf.emission.rateOverTime);
        Assert.False(ps.m_psBloodGotHitted.isPlaying);
        ps.StartBloodGotHitten();
        Assert.True(ps.m_psBloodGotHitted.isPlaying);
        ps.CreateBloodBlow(new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("BloodBlow(Clone)").transform.position);
        C<CharacterStats>(p).m_hp = 60;
        Host.Step();
        // Regen makes hp 60.1, so 39.9 is lost; 7.98 = 39.9 * 0.2 emission per lost hp.
        Near(7.98f, ps.m_psBleedingSelf.emission.rateOverTime);
    }

    [Fact]
    public void FloatingTextFliesFadesFacesCameraHidesAndDies()
    {
        ArenaScene.World w = ArenaScene.Build();
        w.StartHost();
        GameObject t = UnityEngine.Object.Instantiate(w.FloatingText, new Vector3(0, 2, 10), Quaternion.identity);
        Host.Step(26);
        Text text = t.GetComponentInChildren<Text>();
        // After 26 steps the text has risen by between 0.02 and 0.04 units a step.
        Assert.InRange(t.transform.position.y, 2 + 26 * 0.02f, 2 + 26 * 0.04f);
        // Alpha fell from 1 to 0.48, 0.02 a step, while red stays at 1.
        Near(0.48f, text.color.a);
        Assert.Equal(1f, text.color.r);
        Vector3 toCamera = (Camera.main.transform.position - t.transform.position).normalized;
        // The text turns to the main camera: its forward points along the direction towards the
        // camera.
        Near(1f, Vector3.Dot(t.transform.forward, toCamera));
        Assert.True(C<Canvas>(t).enabled);
        // Moved 60 units away, the text's canvas is switched off.
        t.transform.position = new Vector3(0, 0, 60);
        Host.Step();
        Assert.False(C<Canvas>(t).enabled);
        // 50 more steps outlast its lifetime and the object is destroyed.
        Host.Step(50);
        Assert.True(t == null);
    }

    [Fact]
    public void GlobalDebugAppendsToItsText()
    {
        ArenaScene.World w = ArenaScene.Build();
        Assert.Same(w.Debug, GlobalDebug.m_singleton);
        // Text appends rather than replaces.
        GlobalDebug.m_singleton.Text("a\n");
        GlobalDebug.m_singleton.Text("b");
        Assert.Equal("a\nb", w.Debug.GetComponentInChildren<Text>().text);
        // OnSerialize writes nothing and reports no change, even for the initial state.
        Assert.False(w.Debug.OnSerialize(new NetworkWriter(), true));
    }

    [Fact]
    public void AutomoverTurnsAndMovesGloballyOrAlongItsOwnAxes()
    {
        ArenaScene.World w = ArenaScene.Build();
        Transform t = w.Mover.transform;
        Vector3 start = t.position;
        float yaw = t.eulerAngles.y;
        // 50 steps turn the mover 45 degrees about y and move it 1 unit along world x.
        Host.Step(50);
        Assert.Equal(yaw + 45, t.eulerAngles.y, 2);
        Assert.True(Vector3.Distance(start + Vector3.right, t.position) < 1e-3f);

        // Local: x goes along forward, y up, z right.
        w.Mover.m_isRotate = false;
        // Turning is off so forward and right stay fixed and the expected point can be computed
        // after the steps.
        w.Mover.m_isLocal = true;
        w.Mover.m_axisTranslateValue = new Vector3(1, 0, 2);
        start = t.position;
        Host.Step(50);
        Vector3 expected = start + t.forward + t.right * 2;
        Assert.True(Vector3.Distance(expected, t.position) < 1e-3f);
    }

    [Fact]
    public void CatchZoneKeepsStayersOnceAndDropsLeavers()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        // The host's player starts inside the zone and is listed once.
        Assert.Same(p, Assert.Single(w.Zone.m_catchList).go);
        Host.Step(100);
        // 100 steps of staying add no duplicate entry.
        Assert.Single(w.Zone.m_catchList);
        p.transform.position = new Vector3(0, 0, 10);
        // Moved 10 away, the player is dropped within 15 steps.
        Host.Step(15);
        Assert.Empty(w.Zone.m_catchList);

        // Without leave-clear a leaver is kept until the wait (1 s) runs out.
        w.Zone.m_isLeaveClear = false;
        p.transform.position = Vector3.zero;
        Host.Step(2);
        p.transform.position = new Vector3(0, 0, 10);
        Host.Step(40);
        // 40 steps (0.8 s) after leaving it is still listed; 30 more pass the 1 s wait.
        Assert.Single(w.Zone.m_catchList);
        Host.Step(30);
        Assert.Empty(w.Zone.m_catchList);
    }

    [Fact]
    public void StaminaAndCooldownsGateAttacksAndJumps()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        CharacterStats s = C<CharacterStats>(p);
        AudioSource sword = C<ModuleAudio>(p).m_audioSword;
        w.Touch(p, "OnCollisionStay");
        // Attack needs stamina above 35 (34.9 after regen is not).
        s.m_st = 34.7f;
        Input.SetMouseButton(0, true);
        Host.Step();
        // 34.7 + 0.2 regen = 34.9, not above 35, so no swing sound.
        Assert.Equal(0, sword.oneShotCount);
        // One swing per 0.6 s while held.
        s.m_st = 100;
        Host.Step(25);
        // The first swing comes on the first of these 25 steps; the second needs the 0.6 s
        // (30-step) gap, reached within the next 10.
        Assert.Equal(1, sword.oneShotCount);
        Host.Step(10);
        Assert.Equal(2, sword.oneShotCount);
        Input.SetMouseButton(0, false);

        // Jump: 15 stamina, grounded, and 0.4 s between jumps.
        Rigidbody rb = C<Rigidbody>(p);
        s.m_st = 14.7f;
        Input.SetAxis("Jump", 1);
        // 14.7 + 0.2 = 14.9 is short of the 15 a jump costs, so no jump.
        Host.Step();
        Assert.Equal(0f, rb.velocity.y);
        s.m_st = 100;
        Host.Step();
        Assert.Equal(7f, rb.velocity.y, 3);
        Host.Step(10);
        Assert.Equal(7f, rb.velocity.y, 3);
        w.Touch(p, "OnCollisionExit");
        Host.Step(20);
        Assert.Equal(7f, rb.velocity.y, 3);
        Input.SetAxis("Jump", 0);

        // A bot swings only within 3 units and above 35 stamina.
        GameObject[] bots = w.SpawnBots();
        CharacterStats b = C<CharacterStats>(bots[0]);
        Host.Step(55);
        b.m_st = 100;
        // The red bot is kept 5 units off for 40 steps, beyond swing range, so stamina stays at
        // 100.
        for (int i = 0; i < 40; i++)
        {
            bots[1].transform.position = bots[0].transform.position + new Vector3(5, 0, 0);
            Host.Step();
        }
        Assert.Equal(100f, b.m_st);
        bots[1].transform.position = bots[0].transform.position;
        b.m_st = 20;
        Host.Step();
        // Stamina 20 is below what a swing needs: only regen, giving 20.2.
        Near(20.2f, b.m_st);
        b.m_st = 100;
        Host.Step();
        // 100 + 0.2 caps at 100, then the swing's 35 leaves 65.
        Near(65f, b.m_st);
    }

    [Fact]
    public void BotShieldNeedsTargetRisesAt30AndFallsUnder10()
    {
        ArenaScene.World w = ArenaScene.Build();
        w.StartHost();
        w.Spawner.SpawnWhiteBot();
        GameObject white = SystemUnits.m_whiteSkeletons[0];
        CharacterStats s = C<CharacterStats>(white);
        Host.Step(55);
        // Without a target the bot keeps its shield down even with full mp.
        Assert.False(s.m_isMagicShieldActive);
        w.Spawner.SpawnRedBot();
        // The red bot is placed one unit away so the white bot finds a target.
        SystemUnits.m_redSkeletons[0].transform.position = white.transform.position + Vector3.right;
        Host.Step(80);
        Assert.NotNull(C<BotScript>(white).m_target);
        Assert.True(s.m_isMagicShieldActive);

        // Regen (0.1) comes first each step, then the bot's check.
        s.m_isMagicShieldActive = false;
        s.m_mp = 29.8f;
        // 29.8 + 0.1 = 29.9 stays under 30: no shield.
        Host.Step();
        Assert.False(s.m_isMagicShieldActive);
        s.m_mp = 30f;
        // 30 + 0.1 reaches the 30 threshold: shield up.
        Host.Step();
        Assert.True(s.m_isMagicShieldActive);
        // 26 steps wait out the toggle delay before the next change can happen.
        Host.Step(26);
        s.m_mp = 10.45f;
        // Regen and drain give 10.45 + 0.1 - 0.5 = 10.05, not under 10, so the shield stays.
        Host.Step();
        Assert.True(s.m_isMagicShieldActive);
        s.m_mp = 10.3f;
        // 10.3 + 0.1 - 0.5 = 9.9 falls under 10.
        Host.Step();
        Assert.False(s.m_isMagicShieldActive);

        // Any shield goes off when mp can't pay the 0.5 drain.
        s.m_isMagicShieldActive = true;
        s.m_mp = 0.3f;
        Host.Step();
        Assert.False(s.m_isMagicShieldActive);
    }

    [Fact]
    public void RegenAndAddsClampToRangeOnTheServerOnly()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        CharacterStats s = C<CharacterStats>(p);
        (s.m_hp, s.m_mp, s.m_st) = (99.95f, 99.99f, 99.9f);
        // Regen is capped: 99.95 + 0.1, 99.99 + 0.1 and 99.9 + 0.2 all end at 100.
        Host.Step();
        Assert.Equal((100f, 100f, 100f), (s.m_hp, s.m_mp, s.m_st));
        s.CmdAddHp(-500);
        s.CmdAddMp(500);
        s.CallCmdAddSt(-500);
        // Adds clamp to 0..100: -500 gives 0, +500 gives 100.
        Assert.Equal((0f, 100f, 0f), (s.m_hp, s.m_mp, s.m_st));
        // Asking for 500 stamina through the player command yields just 1.
        C<PlayerControl>(p).CallCmdAddSomeSt(500);
        Assert.Equal(1f, s.m_st);
        s.m_hp = 50;
        w.Net.StopHost();
        // With the host stopped a step gives no regen.
        Host.Step();
        Assert.Equal(50f, s.m_hp);
    }

    [Fact]
    public void TriggerHandlerListsCharactersAndPicksNearestEnemy()
    {
        ArenaScene.Build();
        // A trigger sphere of radius 10 at the origin; units sit on the x axis, so their distances
        // equal |x|.
        GameObject h = new GameObject("Handler");
        SphereCollider sphere = h.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 10;
        TriggerHandler th = h.AddComponent<TriggerHandler>();
        th.isOnEnterExit = true;
        GameObject Unit(int alliance, float x, bool stats = true)
        {
            GameObject u = new GameObject("U" + alliance + "@" + x);
            u.transform.position = new Vector3(x, 0, 0);
            u.AddComponent<SphereCollider>();
            if (stats)
                u.AddComponent<CharacterStats>().m_alliance = alliance;
            return u;
        }
        GameObject ally = Unit(0, 1), far = Unit(1, 8), near = Unit(1, -4);
        // A collider without CharacterStats, though closest at 0.5, is not listed, which leaves 3
        // entries.
        Unit(1, 0.5f, false);
        Host.Step(2);
        Assert.Equal(3, th.m_onEnterExit.Count);
        // For alliance 0 the nearer alliance-1 unit is at -4 (4 away against 8); for alliance 1
        // the only enemy is the ally at 1, which is also the nearest unit of any kind.
        Assert.Same(near, th.FindClosestEnemyCharacterEnterExit(0));
        Assert.Same(ally, th.FindClosestEnemyCharacterEnterExit(1));
        Assert.Same(ally, th.FindClosestAnyCharacterEnterExit());
        // Moved to -20, outside radius 10, the near unit is dropped after a step.
        near.transform.position = new Vector3(-20, 0, 0);
        Host.Step();
        Assert.Same(far, th.FindClosestEnemyCharacterEnterExit(0));
        // Null entries at either end are skipped.
        th.m_onEnterExit.Insert(0, null);
        th.m_onEnterExit.Add(null);
        Assert.Same(far, th.FindClosestEnemyCharacterEnterExit(0));
        Assert.Same(ally, th.FindClosestAnyCharacterEnterExit());
        // An empty list yields null from both lookups.
        th.m_onEnterExit.Clear();
        Assert.Null(th.FindClosestEnemyCharacterEnterExit(0));
        Assert.Null(th.FindClosestAnyCharacterEnterExit());
        Assert.Empty(m_errors);
    }

    [Fact]
    public void EmptyListsAreLeftAlone()
    {
        ArenaScene.World w = ArenaScene.Build();
        GameObject p = w.StartHost();
        w.Spawner.RemoveWhiteBot();
        w.Spawner.RemoveRedBot();
        // Removing from fresh empty lists must change nothing and log no error.
        SystemUnits.m_whiteSkeletons = new List<GameObject>();
        SystemUnits.m_redSkeletons = new List<GameObject>();
        w.Spawner.RemoveWhiteBot();
        w.Spawner.RemoveRedBot();
        Assert.Empty(SystemUnits.m_redSkeletons);

        // A lone bot (the player is 17 or more away) finds no one and stays put.
        w.Spawner.SpawnWhiteBot();
        GameObject bot = SystemUnits.m_whiteSkeletons[0];
        Vector3 at = bot.transform.position;
        // 60 steps with nothing in its trigger: no target and no movement.
        Host.Step(60);
        Assert.Empty(C<TriggerHandler>(bot).m_onEnterExit);
        Assert.Null(C<BotScript>(bot).m_target);
        Assert.Equal(at, bot.transform.position);

        // Unregistering with no player list, or another object, removes nothing.
        PlayerControl pc = C<PlayerControl>(p);
        pc.CallCmdUnregisterSelf(w.Terrain);
        SystemUnits.m_playerSkeletons = null;
        pc.CallCmdUnregisterSelf(p);
        Host.Step();
        Assert.True(p != null && w.Terrain != null);

        // With no score system the board is only cleared.
        ScoreSystem.m_singleton = null;
        Input.SetKey(KeyCode.Tab, true);
        Host.Step();
        // Only the leading "Player" entry remains in the left names column.
        Assert.Equal(new[] { "Player" }, Texts(p.GetComponentInChildren<PlayerUI>().bb.m_leftListColumn[0]));
        Assert.Empty(m_errors);
    }
}
