// Scene "arena" (the default): menu and network manager, score system, bot spawner, the player and
// bot prefabs and a few props. Run walks a session from the menu to Exit, printing what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class ArenaScene
{
    public class World
    {
        public CustomNetworkManager Net;
        public GameObject Menu, Terrain, FloatingText;
        public Text Address;
        public GlobalDebug Debug;
        public ManualBotsSpawner Spawner;
        public AutomoveModule Mover;
        public TriggerStayCatchModule Zone;
        public ZBuffer Sign;

        // The Host button, then scene 1 as Unity loads it once the host runs.
        public GameObject StartHost()
        {
            // The player is looked up by the name Unity gives an instance of a prefab called
            // Player. GameObject.Find returns null when no such object exists, and Run's first
            // GetComponent on that result would then fail.
            Net.StartupHost();
            Host.Step(2);
            SceneManager.LoadScene(1);
            return GameObject.Find("Player(Clone)");
        }

        // The White and Red buttons; the new bots stand on the terrain.
        public GameObject[] SpawnBots()
        {
            Spawner.SpawnWhiteBot();
            Spawner.SpawnRedBot();
            // The index [^1] takes the last entry of each list. This relies on each spawn call
            // having just appended its bot to the list for its colour. An empty or null list
            // throws here.
            GameObject[] bots = { SystemUnits.m_whiteSkeletons[^1], SystemUnits.m_redSkeletons[^1] };
            // One step runs after spawning. Then each bot is told it touches the terrain, so that
            // both start grounded before Run's fight frames.
            Host.Step();
            foreach (GameObject bot in bots)
                Touch(bot, "OnCollisionStay");
            return bots;
        }

        // The stand-in finds no collisions: tells a unit it touches or leaves the terrain.
        public void Touch(GameObject unit, string message)
        {
            // The message name is passed through unchanged, so one helper can send any contact
            // message a unit handles. The Collision is built around the Terrain object.
            unit.SendMessage(message, new Collision(Terrain));
        }
    }

    /// <summary>
    /// Objects are built in dependency order: start positions, the menu and network manager with
    /// the player and blood prefabs, the score and debug objects, the bot spawner, the
    /// floating-text prefab, then the props. A last step and the load of scene 0 leave it in the
    /// menu state that Run prints first.
    /// </summary>
    public static World Build()
    {
        Host.Reset();
        // The scripts' own statics, as a fresh start of the game has them.
        PlayerControl.m_singleton = null;
        PlayerControl.m_audioListener = null;
        PlayerControl.m_isActivePlayerInput = false;
        ScoreSystem.m_singleton = null;
        GlobalDebug.m_singleton = null;
        // One chained assignment nulls all three skeleton lists. Run later reads
        // m_playerSkeletons.Count and SpawnBots indexes the other two, so the scripts must fill
        // them again before then.
        SystemUnits.m_whiteSkeletons = SystemUnits.m_redSkeletons = SystemUnits.m_playerSkeletons = null;

        World w = new World();
        w.Terrain = new GameObject("Terrain");
        // Start positions (NetworkStartPosition registers each): the player's, the white and red bots'.
        foreach (float x in new[] { 0f, 20f, 24f })
            NetworkManager.RegisterStartPosition(Go("StartPosition", null, new Vector3(x, 0, 0)).transform);

        // The menu: JoinGame reads the address field's Text child.
        w.Menu = Go("Canvas");
        w.Menu.AddComponent<Canvas>();
        // The Text component is kept in World.Address so Run can set the address text before
        // calling JoinGame.
        w.Address = Go("Text", Go("InputFieldIPAddress", w.Menu.transform).transform).AddComponent<Text>();
        w.Net = Go("NetworkManager").AddComponent<CustomNetworkManager>();
        // The manager gets the menu object, whose activeSelf Run prints after each scene load.
        w.Net.m_Canvas = w.Menu;
        w.Net.playerPrefab = Player();
        GameObject blood = Go("BloodBlow");
        blood.AddComponent<ParticleSystem>();
        // BloodBlow is added to spawnPrefabs, the network manager's list of spawnable prefabs.
        // CreateBloodBlow later leaves a "BloodBlow(Clone)" that Run finds by name.
        w.Net.spawnPrefabs.Add(Host.MakePrefab(blood));

        Go("ScoreSystem").AddComponent<ScoreSystem>();
        w.Debug = Go("GlobalDebug").AddComponent<GlobalDebug>();
        // This Text child is what Run reads at the end to print GlobalDebug's collected text.
        Go("Text", w.Debug.transform).AddComponent<Text>();

        // The bot commands canvas, hidden until the spawner starts; its buttons show with LeftAlt.
        GameObject commands = Go("CanvasCommands");
        commands.SetActive(false);
        w.Spawner = Go("BotsSpawner").AddComponent<ManualBotsSpawner>();
        w.Spawner.m_canvasCommands = commands;
        w.Spawner.m_buttons = Go("Buttons", commands.transform);
        w.Spawner.m_buttons.SetActive(false);
        w.Spawner.m_textForHost = Go("TextForHost", commands.transform);
        // Alliance 0 puts the white bot on the player's side, since Player also calls Unit with 0.
        // The red bot is alliance 1.
        w.Spawner.m_botPrefab = Bot("BotWhite", 0);
        w.Spawner.m_botRedPrefab = Bot("BotRed", 1);

        // A damage number: flies up, fades, faces the camera, hides beyond 40, gone after 1.5 s.
        GameObject text = Go("FloatingText");
        text.AddComponent<Canvas>();
        CanvasController cc = text.AddComponent<CanvasController>();
        cc.m_text = Go("Text", text.transform).AddComponent<Text>();
        // One chained assignment turns on all five behaviour flags.
        cc.isDestroyAfter = cc.isRecoloring = cc.isFlyAway = cc.isMustTurnToMainCamera = cc.isMustHideDistance = true;
        cc.m_delayToDestroy = 1.5f;
        cc.m_preferedColor = Color.red;
        cc.m_directionRangeY = new Vector2(0.02f, 0.04f);
        cc.m_distance = 40;
        // Run instantiates this prefab two units above the red bot when the hit lands.
        w.FloatingText = Host.MakePrefab(text);

        // Props: a drifting, turning cloud; a catch zone round the player's start; a sign with ZBuffer.
        w.Mover = Go("Cloud", null, new Vector3(-10, 15, 0)).AddComponent<AutomoveModule>();
        // The cloud both turns about the up axis and moves along +x. Run prints its final position
        // and heading together with Time.time at the end.
        w.Mover.m_isRotate = w.Mover.m_isTranslate = true;
        w.Mover.m_axisRotate = Vector3.up;
        w.Mover.m_degreePerSecond = 45;
        w.Mover.m_axisTranslateValue = Vector3.right;
        // The trigger sphere sits at the origin with radius 3. That covers the player's start at x
        // = 0 but not the bots' starts at x = 20 and x = 24.
        SphereCollider zone = Go("CatchZone").AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.radius = 3;
        w.Zone = zone.gameObject.AddComponent<TriggerStayCatchModule>();
        w.Zone.m_setTimeToWait = 1;
        w.Zone.m_timerIntervals = 0.25f;
        // Run prints the zone's m_catchList through Catches: once just after the host starts and
        // again after the player has walked.
        w.Zone.m_isLeaveClear = true;
        w.Sign = Go("Sign", null, new Vector3(3, 3, 0)).AddComponent<ZBuffer>();

        Host.Step();
        SceneManager.LoadScene(0);
        return w;
    }

    // What players and bots share: body, stats, the move, audio, particle and animator modules,
    // the score entry and a hidden HP bar.
    static GameObject Unit(string name, int alliance)
    {
        // Player and Bot both look up the "HPBar" child this method creates by that name, so the
        // name must stay in step with them.
        GameObject u = Go(name);
        u.AddComponent<Rigidbody>();
        u.AddComponent<NetworkIdentity>();
        CharacterStats stats = u.AddComponent<CharacterStats>();
        stats.isInitAsDefault = true;
        stats.m_alliance = alliance;
        u.AddComponent<ModuleMovePlayer>();
        ModuleAudio audio = u.AddComponent<ModuleAudio>();
        // Five sources are made, one per clip, and each clip is named by splitting the string on
        // whitespace. The tuple then hands them to the module in the same order: walk, sword,
        // shield, hit, forest.
        AudioSource[] s = new AudioSource[5];
        for (int i = 0; i < 5; i++)
            (s[i] = u.AddComponent<AudioSource>()).clip = new AudioClip("walk sword shield hit forest".Split()[i]);
        (audio.m_audioWalk, audio.m_audioSword, audio.m_audioShield, audio.m_audioHit, audio.m_forestSound) = (s[0], s[1], s[2], s[3], s[4]);
        ModuleParticleSystem ps = u.AddComponent<ModuleParticleSystem>();
        ps.m_psBloodGotHitted = Go("BloodHit", u.transform).AddComponent<ParticleSystem>();
        ps.m_psBleedingSelf = Go("Bleeding", u.transform).AddComponent<ParticleSystem>();
        ModuleAnimator an = u.AddComponent<ModuleAnimator>();
        an.m_skeleton = Go("Skeleton", u.transform).AddComponent<Animator>();
        // The sword Animator is a child of the skeleton, not of the unit root.
        an.m_weapon = Go("Sword", an.m_skeleton.transform).AddComponent<Animator>();
        an.MS = Go("MagicShield", u.transform);
        // MagicShield starts hidden. Run prints its activeSelf after each right click.
        an.MS.SetActive(false);
        u.AddComponent<ScoreableEntity>();
        // Only the Slider's own GameObject is hidden. Player and Bot keep both it and the Slider.
        Go("HPBar", u.transform).AddComponent<Slider>().gameObject.SetActive(false);
        return u;
    }

    static GameObject Player()
    {
        GameObject p = Unit("Player", 0);
        p.AddComponent<SphereCollider>();
        PlayerControl pc = p.AddComponent<PlayerControl>();
        ModuleAnimator an = p.GetComponent<ModuleAnimator>();
        (pc.m_skeleton, pc.m_sword) = (an.m_skeleton, an.m_weapon);
        pc.m_barOfHpOnTheHead = p.transform.Find("HPBar").gameObject;
        pc.m_mySliderOfHP = pc.m_barOfHpOnTheHead.GetComponent<Slider>();
        // Its camera, 6 behind, off until the local player starts.
        pc.m_camera = Go("Camera", p.transform, new Vector3(0, 0, -6));
        pc.m_camera.tag = "MainCamera";
        pc.m_camera.AddComponent<Camera>();
        pc.m_camera.AddComponent<AudioListener>();
        pc.m_camera.SetActive(false);
        ModuleCamera mc = p.AddComponent<ModuleCamera>();
        mc.m_cameraSlot = pc.m_camera;
        mc.m_actorSlot = p;
        mc.isSetActiveCamera = mc.m_isMakeUpdates = true;
        // Each Vector2 bound is given with its low value first. That means distance 2 to 10 from
        // the actor, X angle -180 to 180, and Y angle -10 to 30.
        mc.m_scrollSpeedX = mc.m_scrollSpeedY = 2;
        mc.m_boundsDistanceCameraToActor = new Vector2(2, 10);
        mc.m_boundsAngleX = new Vector2(-180, 180);
        mc.m_boundsAngleY = new Vector2(-10, 30);
        // Its UI: the score board, a left (own alliance) and a right area, and the cell prefabs.
        pc.PlayerUIGOInst = Go("PlayerUI", p.transform);
        pc.m_PUIScript = pc.PlayerUIGOInst.AddComponent<PlayerUI>();
        BoardBuilder bb = Go("ScoreBoard", pc.PlayerUIGOInst.transform).AddComponent<BoardBuilder>();
        pc.m_PUIScript.m_handleScore = bb.gameObject;
        bb.m_leftArea = Go("LeftArea", bb.transform);
        bb.m_rightArea = Go("RightArea", bb.transform);
        // Record, Column and Cell become prefabs of empty or Text-only objects. The scoreboard's
        // rows and columns are built from these.
        bb.m_record = Host.MakePrefab(Go("Record"));
        bb.m_column = Host.MakePrefab(Go("Column"));
        bb.m_text = Host.MakePrefab(Go("Cell").AddComponent<Text>().gameObject);
        bb.m_image = Go("Icon");
        Go("Image", bb.m_image.transform).AddComponent<Image>();
        // The Icon object is made a prefab only after its Image child has been added, so the child
        // is part of it. Board later prints a header cell as that child's sprite name.
        Host.MakePrefab(bb.m_image);
        bb.m_images = new List<Sprite> { new Sprite("score"), new Sprite("kills"), new Sprite("deaths") };
        // The whole UI starts hidden. Run shows the board with Tab and prints its rows.
        pc.PlayerUIGOInst.SetActive(false);
        return Host.MakePrefab(p);
    }

    // A bot: its 12-unit trigger sphere's handler lists the characters inside.
    static GameObject Bot(string name, int alliance)
    {
        GameObject b = Unit(name, alliance);
        BotScript bot = b.AddComponent<BotScript>();
        bot.m_sphereCollider = b.AddComponent<SphereCollider>();
        bot.m_sphereCollider.isTrigger = true;
        // The radius 12 is stored on BotScript. The collider's own radius is not set here.
        bot.m_radius = 12;
        bot.m_triggerHandler = b.AddComponent<TriggerHandler>();
        bot.m_triggerHandler.isOnEnterExit = true;
        // This works only because Unit created an HPBar child holding a Slider.
        bot.m_hpBar = b.transform.Find("HPBar").gameObject;
        bot.m_hpBarSlider = bot.m_hpBar.GetComponent<Slider>();
        return Host.MakePrefab(b);
    }

    public static void Run()
    {
        World w = Build();
        // The sign was placed at z = 0, so any other z printed here comes from ZBuffer.
        P("scene 0 loaded: menu", w.Menu.activeSelf, ", cursor", Cursor.lockState, "; sign (ZBuffer) at y 3 has z", w.Sign.transform.position.z);
        GameObject p = w.StartHost();
        PlayerControl pc = p.GetComponent<PlayerControl>();
        CharacterStats ps = p.GetComponent<CharacterStats>();
        ModuleAudio au = p.GetComponent<ModuleAudio>();
        Animator an = pc.m_skeleton;
        Rigidbody rb = p.GetComponent<Rigidbody>();
        Transform cam = pc.m_camera.transform;
        P("Host: server", NetworkServer.active, ";", p.name, "local", pc.isLocalPlayer, ", camera", cam.gameObject.activeSelf, cam.tag, ", UI",
            pc.PlayerUIGOInst.activeSelf, ", cursor", Cursor.lockState, ", forest sound", au.m_forestSound.isPlaying, ", hp/mp/st", ps.m_hp, ps.m_mp, ps.m_st);
        P("  players", SystemUnits.m_playerSkeletons.Count, ", scored", ScoreSystem.m_singleton.m_units.Count, ", catch zone", Catches(w));
        P("scene 1 loaded: menu", w.Menu.activeSelf);

        // LeftAlt stays held through the spawn calls. It is released only after both bots are
        // printed, and each step prints how cursor lock and player input respond.
        Input.SetKey(KeyCode.LeftAlt, true);
        Host.Step();
        P("LeftAlt: buttons", w.Spawner.m_buttons.activeSelf, ", host text", w.Spawner.m_textForHost.activeSelf, ", cursor", Cursor.lockState, ", input", PlayerControl.m_isActivePlayerInput);
        GameObject[] bots = w.SpawnBots();
        foreach (GameObject bot in bots)
        {
            // These strings collect in GlobalDebug's text, which Run prints near the end.
            GlobalDebug.m_singleton.Text(bot.name + " in; ");
            P("spawned", bot.name, "at", bot.transform.position);
        }
        Input.SetKey(KeyCode.LeftAlt, false);
        Host.Step();
        P("LeftAlt up: buttons", w.Spawner.m_buttons.activeSelf, ", cursor", Cursor.lockState, ", input", PlayerControl.m_isActivePlayerInput);

        P("the bots, at each change:");
        // Each slot holds a bot's previous state string. Starting as null, the first frame of the
        // first Fight prints both bots.
        string[] last = new string[2];
        Fight(bots, last, 2.2f);
        // No script deals damage: the host lands the hit a sword would.
        GameObject red = bots[1];
        ModuleParticleSystem rps = red.GetComponent<ModuleParticleSystem>();
        // The red bot loses 40 HP. Then its hit burst plays, a BloodBlow is created at its
        // position, and a floating text appears two units above it.
        red.GetComponent<CharacterStats>().CmdAddHp(-40);
        rps.StartBloodGotHitten();
        rps.CreateBloodBlow(red.transform.position, Quaternion.identity);
        GameObject text = UnityEngine.Object.Instantiate(w.FloatingText, red.transform.position + Vector3.up * 2, Quaternion.identity);
        P("hit", red.name, "for 40: blood burst", rps.m_psBloodGotHitted.isPlaying, ", blood blow", GameObject.Find("BloodBlow(Clone)") != null, ", floating text");
        // After 0.5 s the text should still exist, so its height, alpha and facing can be read.
        // The 1.1 s that follow bring the total to 1.6 s, past the 1.5 s m_delayToDestroy. A
        // destroyed Unity object compares equal to null.
        Fight(bots, last, 0.5f);
        P("floating text: y", text.transform.position.y, ", alpha", text.GetComponentInChildren<Text>().color.a, ", faces camera",
            Vector3.Dot(text.transform.forward, (cam.position - text.transform.position).normalized) > 0.99f);
        Fight(bots, last, 1.1f);
        P("floating text gone", text == null);
        Fight(bots, last, 2.6f);

        // Grounding comes only from this message. Then Vertical = 1 for 25 steps, 0.5 s at 0.02 s
        // per step, drives the walk that is printed.
        w.Touch(p, "OnCollisionStay");
        Input.SetAxis("Vertical", 1);
        Host.Step(25);
        P("on Terrain", pc.isGrounded, ", W 0.5 s: at", p.transform.position, ", speed", rb.velocity.magnitude, ", running", an.GetBool("isRunning"),
            ", walk sound", au.m_audioWalk.volume);
        // Mouse X = -1 runs for another 25 steps while W is still held. Both axes are then zeroed
        // and one more step lets isRunning be read after release.
        Input.SetAxis("Mouse X", -1);
        Host.Step(25);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Vertical", 0);
        Host.Step();
        P("mouse left 0.5 s: heading", p.transform.eulerAngles.y, ", at", p.transform.position, "; W up: running", an.GetBool("isRunning"), "; catch zone", Catches(w));
        // Mouse Y is held for 10 steps, but the wheel delta lasts a single step only.
        Input.SetAxis("Mouse Y", -1);
        Input.mouseScrollDelta = Vector2.up;
        Host.Step();
        Input.mouseScrollDelta = Vector2.zero;
        Host.Step(9);
        Input.SetAxis("Mouse Y", 0);
        P("mouse up, wheel: camera pitch", cam.eulerAngles.x, ", distance", Vector3.Distance(cam.position, p.transform.position));

        // Jump is held for exactly one step, so the velocity and stamina printed are those of a
        // single jump.
        Input.SetAxis("Jump", 1);
        Host.Step();
        Input.SetAxis("Jump", 0);
        P("Space: velocity y", rb.velocity.y, ", st", ps.m_st);
        Host.Step(15);
        // Velocity is zeroed together with the height reset, so the attack steps start from rest
        // on the ground.
        rb.velocity = Vector3.zero;
        p.transform.position -= Vector3.up * p.transform.position.y; // no gravity here: the host lands it

        // Stamina is captured before the press so the print can show its value before and after.
        float st = ps.m_st;
        Input.SetMouseButton(0, true);
        Host.Step(5);
        P("left button: attack", an.GetBool("isAttack"), ", st", st, "->", ps.m_st, ", sword sound", au.m_audioSword.lastOneShotVolume);
        Input.SetMouseButton(0, false);
        Host.Step(15);
        P("0.3 s after: attack", an.GetBool("isAttack"));
        for (int i = 0; i < 2; i++)
        {
            Input.SetMouseButton(1, true);
            Host.Step();
            Input.SetMouseButton(1, false);
            // The wait is 50 - 49 * i steps: 50 steps (1 s) after the first click and 1 step after
            // the second. The two prints therefore show the shield a second later and right after.
            Host.Step(50 - 49 * i);
            P("right button: shield", ps.m_isMagicShieldActive, ", its object", p.GetComponent<ModuleAnimator>().MS.activeSelf, ", mp", ps.m_mp);
        }

        Input.SetKey(KeyCode.Tab, true);
        Host.Step();
        // The board builder is reached through the PlayerUI's bb field. Its left and right column
        // lists are read directly.
        PlayerUI ui = p.GetComponentInChildren<PlayerUI>();
        P("Tab: board", ui.m_handleScore.activeSelf);
        Board(ui.bb.m_leftListColumn, "left ");
        Board(ui.bb.m_rightListColumn, "right");
        Input.SetKey(KeyCode.Tab, false);
        Host.Step();
        P("Tab up: board", ui.m_handleScore.activeSelf);

        // Both bots are removed before one step. Run then prints whether both references now
        // compare to null and how many units ScoreSystem still holds.
        w.Spawner.RemoveWhiteBot();
        w.Spawner.RemoveRedBot();
        Host.Step();
        P("Remove buttons: bots gone", bots[0] == null && bots[1] == null, ", scored", ScoreSystem.m_singleton.m_units.Count);
        // X is pressed and never released. It is followed by one step and the load of scene 0 for
        // the menu.
        Input.SetKey(KeyCode.X, true);
        Host.Step();
        P("X: player gone", p == null, ", players", SystemUnits.m_playerSkeletons.Count, ", server", NetworkServer.active, ", cursor", Cursor.lockState);
        SceneManager.LoadScene(0);
        P("scene 0 loaded: menu", w.Menu.activeSelf, ", cursor", Cursor.lockState);
        // The address must be set in the Text before JoinGame, which reads it.
        w.Address.text = "127.0.0.1";
        w.Net.JoinGame();
        P("Join 127.0.0.1: client", NetworkClient.active, "for", w.Net.client.serverIp + ":" + w.Net.client.serverPort);

        P("cloud after", Time.time, "s: at", w.Mover.transform.position, ", turned", w.Mover.transform.eulerAngles.y);
        P("GlobalDebug:", w.Debug.GetComponentInChildren<Text>().text);
        w.Net.ExitGame();
        // The frame count is taken before the step so the print shows how many frames ran after
        // ExitGame.
        int frame = Host.frameCount;
        Host.Step();
        P("Exit: quit", Host.quitRequested, ", frames after", Host.frameCount - frame);
    }

    // Runs the frames, printing a bot's line when its target, attack or shield changes.
    static void Fight(GameObject[] bots, string[] last, float seconds)
    {
        // The bound is the number of 0.02 s steps, computed each pass but constant. For example,
        // 2.2 s gives 110, 0.5 s gives 25, 1.1 s gives 55 and 2.6 s gives 130.
        for (int f = 0; f < Mathf.RoundToInt(seconds / 0.02f); f++)
        {
            Host.Step();
            for (int i = 0; i < bots.Length; i++)
            {
                BotScript b = bots[i].GetComponent<BotScript>();
                CharacterStats s = b.GetComponent<CharacterStats>();
                // The state holds only the target, the attack flag and the shield. Changes in
                // distance, stamina, mana, HP or bleeding alone print nothing.
                string state = "target " + (b.m_target ? b.m_target.name : "none") + ", attack "
                    + b.GetComponent<ModuleAnimator>().m_skeleton.GetBool("isAttack") + ", shield " + s.m_isMagicShieldActive;
                if (state == last[i])
                    continue;
                last[i] = state;
                // A bot with no target prints a distance of 0.
                P("  t", Time.time, b.name + ":", state, "| dist", b.m_target ? Vector3.Distance(b.m_target.transform.position, b.transform.position) : 0,
                    ", st", s.m_st, ", mp", s.m_mp, ", hp", s.m_hp, ", bleeding", b.GetComponent<ModuleParticleSystem>().m_psBleedingSelf.emission.rateOverTime);
            }
        }
    }

    // One line per board row: the title column, then the stat columns (an icon's sprite in the header).
    static void Board(List<GameObject> columns, string side)
    {
        // The row count comes from the first column's children, so every column needs at least
        // that many children. An empty list throws on columns[0].
        for (int row = 0; row < columns[0].transform.childCount; row++)
        {
            List<object> line = new List<object> { " ", side + ":" };
            foreach (GameObject column in columns)
            {
                Transform cell = column.transform.GetChild(row);
                Text t = cell.GetComponent<Text>();
                // A cell with a Text prints its text. Any other cell is treated as an icon, so it
                // must carry a child Image with a sprite.
                line.Add(t != null ? t.text : "[" + cell.GetComponentInChildren<Image>().sprite.name + "]");
            }
            P(line.ToArray());
        }
    }

    static string Catches(World w)
    {
        // This gives names such as "[Player]", or "[]" when the zone's list is empty.
        return "[" + string.Join(", ", w.Zone.m_catchList.ConvertAll(c => c.go.name)) + "]";
    }

    /// <summary>
    /// SetParent keeps the local transform, not the world position. The position argument is then
    /// applied as localPosition, so it is relative to the parent, or world-space when there is
    /// none.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    // Prints the parts with a space between them, none before one starting with a comma or
    // semicolon; floats with two decimals at most, vectors with one.
    static void P(params object[] parts)
    {
        string line = "";
        foreach (object o in parts)
        {
            // Only float and Vector3 get special formats. For example, P("hp", 97.456f, ", at",
            // new Vector3(1, 2, 3)) prints "hp 97.46, at (1.0, 2.0, 3.0)". Bools print as True or
            // False, and null becomes an empty part.
            string s = o is float f ? f.ToString("0.##", CultureInfo.InvariantCulture) : o is Vector3 v ? v.ToString("F1") : Convert.ToString(o);
            line += line.Length == 0 || s.StartsWith(",") || s.StartsWith(";") ? s : " " + s;
        }
        Console.WriteLine(line);
    }
}
