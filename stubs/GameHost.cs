// Host side of the Unity player stand-in (no Unity API): boots the first scene, runs frames and
// delivers the player's touches and the physics engine's contacts the way the player would. The
// example and the tests drive the game through it.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    public const float FrameTime = 1 / 60f;

    /// <summary>A fresh launch: drops every object and singleton, then loads the first scene (the loader).</summary>
    public static void Boot()
    {
        Engine.Reset();
        Singleton<StackBall_DataManager>.Release();
        Singleton<Const>.Release();
        Engine.activeScene = "StackBall_GameLoder";
        new GameObject("GameLoder").AddComponent<StackBall_GameLoder>();
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    public static void Quit() => Engine.Quit();

    /// <summary>Carries out one input command and returns what it prints. Every command but
    /// wait and show is followed by one frame, as input is handled within a frame.</summary>
    public static string Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string result = "";
        if (w[0] == "wait") { Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return ""; }
        if (w[0] == "show") return Show();
        try
        {
            switch (w[0])
            {
                case "click": result = Click(w[1]); break;
                case "hold": Ball()?.OnButtonDown(); break;
                case "release": Ball()?.OnButtonUp(); break;
                case "hit": result = Hit(w.Length > 1 && w[1] == "black"); break;
                case "drag": result = Drag(int.Parse(w[1]), w[2]); break;
                case "tap": result = Tap(int.Parse(w[1])); break;
                default: return "unknown command: " + w[0];
            }
        }
        // A script's exception is logged and the player goes on, as Unity does.
        catch (Exception e) { Engine.Report(e); }
        Engine.Frame(FrameTime);
        return result;
    }

    static System.Collections.Generic.IEnumerable<Transform> Active() =>
        Engine.roots.ToList().SelectMany(r => r.transform.Walk()).Where(t => t.gameObject.activeInHierarchy);

    /// <summary>Every active Text as "path: text".</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (Transform t in Active())
        {
            Text text = t.GetComponent<Text>();
            if (text != null) sb.AppendLine(t.Path() + ": " + text.text);
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>Clicks the active button of that name (or path ending), if it is interactable.</summary>
    public static string Click(string name)
    {
        Transform t = Active().FirstOrDefault(x => x.GetComponent<Button>() != null && (x.name == name || x.Path().EndsWith("/" + name)));
        if (t == null) return "no active button " + name;
        Button button = t.GetComponent<Button>();
        if (!button.interactable) return name + " is not interactable";
        button.onClick.Invoke();
        return "";
    }

    static BallControl Ball() => UnityEngine.Object.FindObjectOfType<BallControl>();

    /// <summary>The ball reaches the next unbroken floor (the ground when none is left) and touches a
    /// piece of it: a trigger contact while held, a collision while released.</summary>
    public static string Hit(bool black)
    {
        StackBall_PlayerBall ball = UnityEngine.Object.FindObjectOfType<StackBall_PlayerBall>();
        GroundControl ground = UnityEngine.Object.FindObjectOfType<GroundControl>();
        if (ball == null || ground == null) return "no ball in play";
        Transform floor = ground.transform.children
            .Where(f => f != ground.ground && !f.destroyed && f.gameObject.activeSelf)
            .OrderByDescending(f => f.position.y).FirstOrDefault();
        Collider piece = floor == null
            ? ground.ground.GetComponent<Collider>()
            : floor.children.Select(p => p.GetComponent<Collider>())
                .FirstOrDefault(c => c != null && (c.tag == "black") == black);
        if (piece == null) return "no black piece on this floor";
        Vector3 p0 = ball.transform.position;
        ball.transform.position = new Vector3(p0.x, piece.transform.position.y, p0.z);
        if (ball.playerCollider.isTrigger) ball.gameObject.SendMessage("OnTriggerEnter", piece);
        else ball.gameObject.SendMessage("OnCollisionEnter", new Collision(piece));
        return "";
    }

    static StackBall_PackItemCol Slot(int index)
    {
        StackBall_MainPanel panel = UnityEngine.Object.FindObjectOfType<StackBall_MainPanel>();
        return panel == null ? null : panel.Knapsack.GetChild(index).GetComponent<StackBall_PackItemCol>();
    }

    /// <summary>Taps slot A: an egg there opens.</summary>
    public static string Tap(int index)
    {
        StackBall_PackItemCol slot = Slot(index);
        if (slot == null) return "not on the main screen";
        slot.EggsEventClick();
        return "";
    }

    /// <summary>Drags slot A's ball onto slot B or onto "recycle", one touch from Began to Ended.</summary>
    public static string Drag(int from, string to)
    {
        StackBall_PackItemCol slot = Slot(from);
        if (slot == null) return "not on the main screen";
        // Only a shown ball can be touched.
        Transform ball = slot.transform.Find("imgBall");
        if (!ball.gameObject.activeSelf) return "no ball in slot " + from;
        StackBall_MainPanel panel = UnityEngine.Object.FindObjectOfType<StackBall_MainPanel>();
        Vector3 target = to == "recycle" ? panel.btnRecycle.transform.position : Slot(int.Parse(to)).transform.position;
        Input.touchCount = 1;
        Input.touch.phase = TouchPhase.Began;
        Input.mousePosition = ball.position;
        slot.DragStart();
        Input.touch.phase = TouchPhase.Moved;
        Input.mousePosition = target;
        slot.Drag();
        // The event system's pointer enter and exit on the recycle button: over it, then the touch ends.
        if (to == "recycle") panel.PointEnterBtnRecycle();
        Input.touch.phase = TouchPhase.Ended;
        slot.DragEnd();
        if (to == "recycle") panel.PointExitBtnRecycle();
        Input.touchCount = 0;
        return "";
    }
}
