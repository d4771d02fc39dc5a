// Stand-in for the player's screen and pointer: the typed commands of the console player (listed in README.md).
// Each runs at least one frame and returns the text to print. PATH = UI names from the canvas down, '/' between.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns one typed line into player input: the first word picks the command, and the rest is its
/// argument, with numbers read in the invariant culture so "1.5" parses the same everywhere. Unlike
/// a real Unity player, where frames run on their own and the pointer moves smoothly, time here
/// moves only through PlayerLoop calls and the pointer jumps. It jumps either to the centre of a UI
/// element found by its path or to a world point that Camera.main turns into screen coordinates.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] nums = arg.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        GameObject go;
        string error;
        switch (cmd)
        {
            case "":
                return "";
            case "look":
                PlayerLoop.Frame();
                return Look();
            case "click":
            case "press":
            case "over":
                if ((go = Ui(arg, out error)) == null)
                    return error;
                if (cmd == "over")
                    PlayerLoop.PointerMove(PlayerLoop.Centre(go));
                else
                    PlayerLoop.PointerDown(go);
                PlayerLoop.Frame();
                if (cmd == "click")
                {
                    PlayerLoop.PointerUp();
                    PlayerLoop.Frame();
                }
                return "";
            case "down":
            case "move":
                float x, y;
                if (nums.Length != 2 || !Number(nums[0], out x) || !Number(nums[1], out y))
                    return "usage: " + cmd + " X Y";
                Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
                if (cmd == "down")
                    PlayerLoop.PointerDown(new Vector2(screen.x, screen.y));
                else
                    PlayerLoop.PointerMove(new Vector2(screen.x, screen.y));
                PlayerLoop.Frame();
                return "";
            case "up":
                PlayerLoop.PointerUp();
                PlayerLoop.Frame();
                return "";
            case "slide":
                int last = arg.LastIndexOf(' ');
                float v;
                if (last < 0 || !Number(arg.Substring(last + 1), out v))
                    return "usage: slide PATH V";
                if ((go = Ui(arg.Substring(0, last).Trim(), out error)) == null)
                    return error;
                Slider slider = go.GetComponent<Slider>();
                if (slider == null)
                    return "no slider at " + arg.Substring(0, last).Trim();
                PlayerLoop.PointerDown(go);
                PlayerLoop.Frame();
                // A real player changes a slider by dragging the pointer; here the value is
                // written straight in between the press and the release.
                slider.value = v;
                PlayerLoop.Frame();
                PlayerLoop.PointerUp();
                PlayerLoop.Frame();
                return "";
            case "wait":
                float s;
                if (nums.Length != 1 || !Number(nums[0], out s))
                    return "usage: wait S";
                PlayerLoop.Wait(s);
                return "";
            default:
                return "unknown command " + cmd + " (look, click, press, over, down, move, up, slide, wait, quit)";
        }
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static string F(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    // The UI element at PATH under the canvas, when it is active in the hierarchy.
    static GameObject Ui(string path, out string error)
    {
        Transform t = path.Length == 0 ? null : GameLoader.Instance.UICanvas.transform.Find(path);
        error = t == null ? "no UI element " + path : t.gameObject.activeInHierarchy ? null : "UI element " + path + " is not active";
        return error == null ? t.gameObject : null;
    }

    static string Look()
    {
        StringBuilder sb = new StringBuilder();
        LookUi(GameLoader.Instance.UICanvas.transform, null, sb);
        sb.Append("-- world --\n");
        foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>())
            sb.Append("enemy ").Append(e.name).Append(At(e)).Append(" HP ").Append(e.HP).Append('/').Append(e.Max_HP).Append('\n');
        sb.Append("wall HP ").Append((int)System.Math.Round(Wall.Instance.GetWallHPPercent() * 100)).Append("%\n");
        Transform tower = Tower.Instance.transform;
        sb.Append("tower at ").Append(F(tower.position.x)).Append(',').Append(F(tower.position.y))
            .Append(" rotation ").Append(F(tower.eulerAngles.z)).Append('\n');
        foreach (Bullet_Base b in UnityEngine.Object.FindObjectsOfType<Bullet_Base>())
            sb.Append("bullet ").Append(b.name).Append(At(b)).Append('\n');
        HashSet<GameObject> seen = new HashSet<GameObject>();
        Component[][] effects =
        {
            UnityEngine.Object.FindObjectsOfType<EffBase>(), UnityEngine.Object.FindObjectsOfType<Eff>(),
            UnityEngine.Object.FindObjectsOfType<BladeStome>(), UnityEngine.Object.FindObjectsOfType<SlowDown>(),
            UnityEngine.Object.FindObjectsOfType<ArcaneWall>()
        };
        foreach (Component[] list in effects)
            foreach (Component c in list)
                if (seen.Add(c.gameObject))
                    sb.Append("effect ").Append(c.name).Append(At(c)).Append('\n');
        return sb.ToString().TrimEnd('\n');
    }

    static string At(Component c)
    {
        return " x=" + F(c.transform.position.x) + " y=" + F(c.transform.position.y);
    }

    // Depth first: each active element that shows something, one line.
    static void LookUi(Transform parent, string path, StringBuilder sb)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
                continue;
            string p = path == null ? t.name : path + "/" + t.name;
            string shows = Shows(t.gameObject);
            if (shows.Length > 0)
                sb.Append(p).Append(':').Append(shows).Append('\n');
            LookUi(t, p, sb);
        }
    }

    static string Shows(GameObject go)
    {
        string s = "";
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            s += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
            s += " [" + image.sprite.name + "]";
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
            s += " slider " + F(slider.value);
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            s += " toggle " + (toggle.isOn ? "on" : "off");
        Button button = go.GetComponent<Button>();
        if (button != null)
            s += button.interactable ? " [button]" : " [button off]";
        return s;
    }
}
