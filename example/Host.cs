// The host's part: starts the engine stand-in with the boot scene, runs the frames, takes the
// commands typed on stdin and prints the screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.GameLogic.GameModules.TeachingModule;
using UnityEngine;

/// <summary>
/// Paths passed to the commands are matched by Find, so a command names its object as
/// "RootName/Child/Grandchild".
/// </summary>
public static class Host
{
    public static void Main()
    {
        // Prefs come from the PLAYERPREFS environment variable when it is set, otherwise from
        // playerprefs.json in the working directory. The first screen is printed before any input
        // is read, and without positions.
        Boot(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json");
        Console.WriteLine(Screen(false));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without echo or frame. Every other line is echoed with "> "
            // and answered by Run until stdin ends.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>Starts the game: the boot scene, then the login scene it goes to.</summary>
    public static void Boot(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Engine.SceneLoader = Scenes.Load;
        Application.LoadLevel("boot");
        // Three frames run after the boot level is requested, which gives the boot objects'
        // start-up and the scene change they ask for time to take place before the first screen is
        // printed.
        for (int i = 0; i < 3; ++i) Engine.Frame();
    }

    /// <summary>
    /// Splits only at the first '/': "LoginUI/Main/BtnStart" gives the root "LoginUI" and the rest
    /// "Main/BtnStart", which Transform.Find walks level by level. The first root with that name
    /// wins. A bare name returns the root even if it is inactive, and any miss returns null.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Engine.Roots.FirstOrDefault(r => r.name == parts[0]);
        if (root == null || parts.Length == 1) return root;
        Transform found = root.transform.Find(parts[1]);
        return found == null ? null : found.gameObject;
    }

    /// <summary>Runs one command, then a frame, and answers the screen.</summary>
    public static string Run(string line)
    {
        // At most three words are kept, so the third keeps its spaces: "set
        // LoginUI/AccountLogin/Name my name" gives the argument "my name".
        string[] words = line.Trim().Split(new[] { ' ' }, 3);
        string command = words[0];
        // Only "screen" prints positions. It performs no action but still advances one frame
        // before answering.
        bool positions = command == "screen";
        if (command == "wait")
        {
            float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
            // Steps in 0.1-second frames while the elapsed time is below the request: "wait 1"
            // runs about ten frames and "wait 0" none. Unlike the other commands it adds no extra
            // frame.
            for (float t = 0; t < seconds; t += 0.1f) Engine.Frame(0.1f);
            return Screen(false);
        }
        // The key name must match a KeyCode member exactly, since Enum.Parse here is
        // case-sensitive.
        if (command == "key")
            Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
        else if (command != "screen")
        {
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            // activeInHierarchy also rejects objects whose parent is inactive, so panels that are
            // hidden count as absent.
            if (target == null || !target.activeInHierarchy) return "no active object " + (words.Length > 1 ? words[1] : "");
            string arg = words.Length > 2 ? words[2] : string.Empty;
            if (command == "send")
            {
                BoxCollider collider = target.GetComponent<BoxCollider>();
                // Only a disabled BoxCollider blocks a send; objects with no collider at all still
                // take the message.
                if (collider != null && !collider.enabled) return words[1] + " takes no clicks";
                string[] call = arg.Split(new[] { ' ' }, 2);
                // "true" and "false" become bools, any other text stays a string, and a missing
                // argument sends null. For example, "send LoginUI/AccountLogin OnActivate_IsPwd
                // true" calls OnActivate_IsPwd(true).
                object value = call.Length < 2 ? null : call[1] == "true" ? true : call[1] == "false" ? false : (object)call[1];
                target.SendMessage(call[0], value);
            }
            else if (command == "set")
                Set(target, arg);
            else if (command == "hover")
            {
                // The previously hovered object is told OnHover(false) first, so at most one
                // object is hovered at a time.
                if (UICamera.hoveredObject != null) UICamera.hoveredObject.SendMessage("OnHover", false);
                UICamera.hoveredObject = target;
                target.SendMessage("OnHover", true);
            }
            else return "unknown command " + command;
        }
        // One frame after the action lets reactions driven by Update show in the returned screen.
        Engine.Frame();
        return Screen(positions);
    }

    static void Set(GameObject target, string value)
    {
        // The first component found, in the order input, check box, slider, decides how the value
        // is applied. An object with none of them is left unchanged, but the command still runs a
        // frame and answers the screen.
        UIInput input = target.GetComponent<UIInput>();
        UICheckbox box = target.GetComponent<UICheckbox>();
        UISlider slider = target.GetComponent<UISlider>();
        if (input != null)
        {
            input.selected = true;
            input.text = value;
            input.selected = false;
        }
        else if (box != null)
        {
            // Only "1", "true" and "on" check the box; any other text unchecks it. The new state
            // is then sent to the receiver's function, and a box with no receiver notifies nobody.
            box.isChecked = value == "1" || value == "true" || value == "on";
            if (box.eventReceiver != null) box.eventReceiver.SendMessage(box.functionName, box.isChecked);
        }
        else if (slider != null)
        {
            // InvariantCulture makes "0.5" parse the same in every locale. Text that is not a
            // number throws.
            slider.sliderValue = float.Parse(value, CultureInfo.InvariantCulture);
            if (slider.eventReceiver != null) slider.eventReceiver.SendMessage(slider.functionName, slider.sliderValue);
        }
    }

    /// <summary>Every active label, check box and slider with its path; with positions, every
    /// active object.</summary>
    public static string Screen(bool positions)
    {
        var text = new StringBuilder();
        foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy))
            Print(root, root.name, positions, text);
        TeachingManager teaching = TeachingManager.Instance;
        if (teaching != null && teaching.PromptTarget != null)
            text.AppendLine("prompt at " + teaching.PromptTarget.name + ": " + teaching.PromptText);
        // TrimEnd drops the newline after the last line, so an empty scene answers "".
        return text.ToString().TrimEnd();
    }

    /// <summary>
    /// Builds one line per object from its position (when asked), its label text (password labels
    /// show one '*' per character), "(dimmed)" for alpha below 1, "[x]"/"[ ]", the slider value and
    /// "(off)". Objects that add nothing are left out, so plain containers only show with
    /// positions. Only children active in themselves are visited; the parent's activity is already
    /// checked by the caller.
    /// </summary>
    static void Print(GameObject go, string path, bool positions, StringBuilder text)
    {
        UILabel label = go.GetComponent<UILabel>();
        UICheckbox box = go.GetComponent<UICheckbox>();
        UISlider slider = go.GetComponent<UISlider>();
        BoxCollider collider = go.GetComponent<BoxCollider>();
        string line = positions ? " " + go.transform.localPosition : string.Empty;
        if (label != null && label.enabled) line += " \"" + (label.password ? new string('*', label.text.Length) : label.text) + "\"";
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null && widget.color.a < 1) line += " (dimmed)";
        if (box != null) line += box.isChecked ? " [x]" : " [ ]";
        if (slider != null) line += " " + slider.sliderValue.ToString(CultureInfo.InvariantCulture);
        // "(off)" is left off objects carrying their own label, such as LoginUI/Main/Welcome,
        // whose collider is disabled.
        if (collider != null && !collider.enabled && go.GetComponent<UILabel>() == null) line += " (off)";
        if (line.Length > 0) text.AppendLine(path + ":" + line);
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf) Print(child, path + "/" + child.name, positions, text);
        }
    }
}
