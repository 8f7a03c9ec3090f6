// Scene "topdown": a 2D character moved by the keys or by touching the on-screen direction buttons;
// its equipment shows the front, back or side view, and its depth follows its height.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TopDownScene
{
    /// <summary>
    /// Holds what Build returns, so Run and the helpers reach the hero's components, the debug text
    /// and the camera without looking them up again.
    /// </summary>
    public class World
    {
        public Test2DMove Move;
        public Rigidbody2D Body;
        public Animator Animator;
        public EquipSlots Equip;
        public Text Debug;
        public Camera Camera;
    }

    // The direction pad: 100 px buttons in a 3 x 3 grid, the middle left empty.
    static readonly string[] s_buttons = { "LU", "UP", "RU", "LEFT", "RIGHT", "LD", "DOWN", "RD" };
    /// <summary>
    /// Parallel to s_buttons: entry i gives the grid column and row of button i, and row 2 is the
    /// top row, e.g. RD (index 7) is column 2, row 0, the bottom-right square.
    /// </summary>
    static readonly int[] s_column = { 0, 1, 2, 0, 2, 0, 1, 2 };
    static readonly int[] s_row = { 2, 2, 2, 1, 1, 0, 0, 0 };

    public static World Build()
    {
        // Clears the objects and statics left by any earlier scene, so Build can be called again,
        // e.g. once per test.
        Host.Reset();
        World w = new World();
        GameObject cam = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        cam.tag = "MainCamera";
        w.Camera = cam.AddComponent<Camera>();
        // Unity UI needs an EventSystem and the canvas's GraphicRaycaster to deliver pointer
        // events to the buttons.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject controllers = new GameObject("Controllers");
        controllers.AddComponent<Canvas>();
        controllers.AddComponent<GraphicRaycaster>();
        for (int i = 0; i < s_buttons.Length; i++)
        {
            GameObject button = new GameObject("Btn" + s_buttons[i]);
            button.tag = "UIControlBtn";
            // Each square is 100 px at (100 + 100 × column, 100 + 100 × row), so the pad spans 100
            // to 400 on both axes; LU, at column 0, row 2, gets (100, 300).
            button.AddComponent<Image>().screenRect = new Rect(100 + 100 * s_column[i], 100 + 100 * s_row[i], 100, 100);
            button.transform.SetParent(controllers.transform, false);
        }
        w.Debug = new GameObject("DebugText").AddComponent<Text>();

        GameObject hero = new GameObject("Hero");
        w.Body = hero.AddComponent<Rigidbody2D>();
        w.Animator = hero.AddComponent<Animator>();
        w.Equip = hero.AddComponent<EquipSlots>();
        // Each view gets its own helmet and armour objects under the hero; index 0, the helmet, is
        // the one View reads.
        w.Equip.m_front = Views(hero, "front");
        w.Equip.m_back = Views(hero, "back");
        w.Equip.m_side = Views(hero, "side");
        hero.AddComponent<ZBuffer>();
        w.Move = hero.AddComponent<Test2DMove>();
        // Assigned before the first Step, which is when the stub runs Awake and Start, so
        // Test2DMove already has its text then.
        w.Move.m_text = w.Debug;
        // One frame, so every component is awake and started before the caller reads or drives the
        // scene.
        Host.Step();
        return w;
    }

    // One sprite per equipment slot for a view.
    static GameObject[] Views(GameObject hero, string view)
    {
        GameObject[] slots = { new GameObject("Helmet " + view), new GameObject("Armour " + view) };
        foreach (GameObject slot in slots)
            slot.transform.SetParent(hero.transform, false);
        return slots;
    }

    /// <summary>The views whose sprites are shown.</summary>
    public static string View(World w)
    {
        // Only the helmet of each view is checked; Trim drops the leading space, and with no view
        // shown the result is empty.
        return ((w.Equip.m_front[0].activeSelf ? " front" : "") + (w.Equip.m_back[0].activeSelf ? " back" : "")
            + (w.Equip.m_side[0].activeSelf ? " side" : "")).Trim();
    }

    /// <summary>Puts one finger at a screen point.</summary>
    public static void Touch(Vector2 at, TouchPhase phase = TouchPhase.Began)
    {
        // Replaces the whole touch list, so any earlier finger is gone; an empty array lifts every
        // finger.
        Input.touches = new[] { new Touch { position = at, phase = phase } };
    }

    public static Vector2 ButtonCentre(string name)
    {
        Rect r = GameObject.Find(name).GetComponent<Image>().screenRect;
        // The centre of the button's rectangle, e.g. BtnRD's (300, 100, 100, 100) gives (350,
        // 150).
        return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
    }

    public static void Run()
    {
        World w = Build();
        Print(w, "start");
        Keys(w, 1, 0, "Horizontal 1");
        Keys(w, 0, 0, "keys released");
        Keys(w, 1, 1, "Horizontal 1, Vertical 1");
        Keys(w, 0, 0, "keys released");
        Keys(w, 0, -1, "Vertical -1");
        Keys(w, 0, 0, "keys released");
        foreach (string button in new[] { "BtnRD", "BtnLEFT", "BtnUP" })
        {
            Touch(ButtonCentre(button));
            Host.Step(20);
            Print(w, "touch on " + button);
        }
        // (900, 500) lies right of and above the pad, which covers 100 to 400 on both axes, so it
        // hits no button.
        Touch(new Vector2(900, 500));
        Host.Step();
        Print(w, "touch on no button");
        Input.touches = new Touch[0];
        Host.Step();
        Print(w, "finger lifted");
        Console.Write("ChangeZoom x5, camera size:");
        for (int i = 0; i < 5; i++)
        {
            // Each call's resulting orthographicSize is printed on one line, showing how repeated
            // zooms change it.
            w.Move.ChangeZoom();
            Console.Write(" " + w.Camera.orthographicSize);
        }
        Console.WriteLine();
    }

    static void Keys(World w, float h, float v, string step)
    {
        Input.SetAxis("Horizontal", h);
        Input.SetAxis("Vertical", v);
        // Holds the axes for 25 frames, then prints.
        Host.Step(25);
        Print(w, step);
    }

    // ZBuffer sets z in the fixed step, before the body moves: while moving, z trails y by a frame.
    static void Print(World w, string step)
    {
        // The debug text is added only when it is not empty, and the position is printed with
        // three decimals.
        Console.WriteLine(step + ": velocity " + w.Body.velocity + ", animator H " + w.Animator.GetFloat("H")
            + " V " + w.Animator.GetFloat("V") + ", " + View(w) + " view, at " + w.Body.transform.position.ToString("F3")
            + (w.Debug.text != "" ? ", debug \"" + w.Debug.text + "\"" : ""));
    }
}
