// The host's part: boots the stand-in engine on the game's scenes and passes a player's input on,
// one command a line (see the README), printing what the game shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CnControls;
using sk.mimevia.rywo.menu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs the game from text commands: each input command is applied and then, in most cases, one
    /// frame follows, so a later "show" sees its effect.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Length of one frame in seconds: Step passes it to Host.Frame, and Wait subtracts half of
        /// it from its end time.
        /// </summary>
        public const float FrameTime = 0.02f;
        /// <summary>
        /// Frame countdown for the ball's landing: reset to 2 on every Step without Level/Ground,
        /// then lowered on each Step that finds it, so the touch goes out on the second such Step
        /// and then stays at 0.
        /// </summary>
        private static int landing;

        /// <summary>
        /// Stops at end of input or once the host reports a quit request, checked before each line
        /// is read.
        /// </summary>
        public static void Main()
        {
            Boot();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null) Do(line);
        }

        /// <summary>
        /// Scene builders and the three coin prices are set before Host.Boot, and one second of
        /// frames runs before any command is read.
        /// </summary>
        public static void Boot()
        {
            Scenes.Register();
            UnityEngine.Purchasing.StoreStandIn.SetPrice(Purchaser.PRODUCT_COINT_SMALL, "0.99 EUR");
            UnityEngine.Purchasing.StoreStandIn.SetPrice(Purchaser.PRODUCT_COINT_MEDIUM, "2.99 EUR");
            UnityEngine.Purchasing.StoreStandIn.SetPrice(Purchaser.PRODUCT_COINT_BIG, "9.99 EUR");
            Host.Boot(typeof(sk.mimevia.rywo.GameController).Assembly.GetName().Version.ToString(3));
            Wait(1f);
        }

        private static void Wait(float seconds)
        {
            // Half a frame comes off the end so float drift adds no step: if each Step moves the
            // clock by 0.02, Wait(1) from 0 stops after 50 steps, at 1.0, past the 0.99 end. Zero
            // or negative seconds run no step.
            for (float end = Time.time + seconds - FrameTime / 2f; Time.time < end && !Host.QuitRequested;) Step();
        }

        /// <summary>
        /// Wait, show, empty and unknown lines return without the Step that follows the other
        /// commands.
        /// </summary>
        public static void Do(string line)
        {
            // A split count of 2 keeps spaces inside the argument, so "show Main Camera" gets the
            // whole name.
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // Reads the i-th space-separated word with the invariant culture, so "tilt 0.5 -1"
            // gives (0.5, -1, 0) on any locale; a missing word or bad number throws out of Do.
            Func<int, float> number = i => float.Parse(arg.Split(' ')[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "": return;
                case "click": Click(arg); break;
                // Enum.Parse here is case-sensitive, so the name must match a KeyCode member
                // exactly, such as Escape, or it throws.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                case "tap": Input.Tap(); break;
                case "tilt": Input.acceleration = new Vector3(number(0), number(1), 0); break;
                case "stick": CnInputManager.SetAxis("Horizontal", number(0)); CnInputManager.SetAxis("Vertical", number(1)); break;
                case "touch": Contact(arg, true); break;
                case "leave": Contact(arg, false); break;
                case "wait": Wait(number(0)); return;
                case "show": Show(arg); return;
                default: Host.Print("[host] unknown command: " + line); return;
            }
            Step();
        }

        private static void Step()
        {
            Host.Frame(FrameTime);
            // A level's ball lands on its ground once the level has started.
            GameObject ground = GameObject.Find("Level/Ground");
            // The ball is the first Player-tagged object; if none exists on the landing frame,
            // indexing the empty array throws.
            if (ground == null) landing = 2;
            else if (landing > 0 && --landing == 0) Host.Touch(GameObject.FindGameObjectsWithTag("Player")[0], ground);
        }

        // Active objects by path; below the first active part of the path, inactive ones too.
        public static GameObject Find(string path)
        {
            GameObject found = GameObject.Find(path);
            string[] parts = path.Split('/');
            // Tries the longest prefix first: for GUI/SettingsDialog/Title with SettingsDialog
            // inactive, GUI/SettingsDialog isn't found but GUI is, and Transform.Find, which
            // reaches inactive children, resolves the rest.
            for (int i = parts.Length - 1; found == null && i > 0; i--)
            {
                Transform t = GameObject.Find(string.Join("/", parts.Take(i)))?.transform.Find(string.Join("/", parts.Skip(i)));
                found = t == null ? null : t.gameObject;
            }
            return found;
        }

        private static void Click(string path)
        {
            // GameObject.Find skips inactive objects, so only active ones can be clicked.
            GameObject go = GameObject.Find(path);
            Selectable target = go == null ? null : go.GetComponent<Selectable>();
            // A closed dialog is animated away and deactivated in Unity: nothing inside it can be pressed.
            for (Transform t = go == null ? null : go.transform.parent; t != null; t = t.parent)
            {
                // Every ancestor is checked, not just the nearest, so a closed outer dialog blocks
                // buttons in an open inner one.
                if (t.GetComponent<MenuHandler>() != null && t.GetComponent<Animator>() != null && !t.GetComponent<Animator>().GetBool("isOpen")) target = null;
            }
            // Toggles flip directly; any other Selectable must be a Button, as the cast throws
            // otherwise.
            if (target == null || !target.interactable || !target.enabled) Host.Print("[host] cannot click " + path);
            else if (target is Toggle toggle) toggle.isOn = !toggle.isOn;
            else ((Button)target).onClick.Invoke();
        }

        private static void Contact(string path, bool touch)
        {
            GameObject other = GameObject.Find(path), ball = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
            if (other == null || ball == null) Host.Print("[host] nothing to touch at " + path);
            else if (touch) Host.Touch(ball, other);
            else Host.Leave(ball, other);
        }

        private static void Show(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                Host.Print("[show] " + path + ": missing");
                return;
            }
            string state = go.activeInHierarchy ? "active" : "inactive";
            // Reads the same isOpen flag that Click checks.
            if (go.GetComponent<Animator>() != null) state += go.GetComponent<Animator>().GetBool("isOpen") ? ", open" : ", closed";
            if (go.GetComponent<TextMeshProUGUI>() != null) state += ", text \"" + go.GetComponent<TextMeshProUGUI>().text + "\"";
            if (go.GetComponent<Text>() != null) state += ", text \"" + go.GetComponent<Text>().text + "\"";
            if (go.GetComponent<Selectable>() != null) state += go.GetComponent<Selectable>().interactable ? ", interactable" : ", not interactable";
            if (go.GetComponent<Toggle>() != null) state += go.GetComponent<Toggle>().isOn ? ", on" : ", off";
            if (go.GetComponent<Image>() != null) state += go.GetComponent<Image>().enabled ? ", shown" : ", hidden";
            if (go.GetComponent<SpriteRenderer>() != null) state += ", sprite " + go.GetComponent<SpriteRenderer>().sprite;
            if (go.GetComponent<MeshRenderer>() != null) state += ", color " + go.GetComponent<MeshRenderer>().material.color;
            // Objects under the GUI root get no position, rotation or scale in the report.
            if (go.transform.root.name != "GUI")
            {
                state += ", at " + go.transform.position + ", turned " + go.transform.eulerAngles + ", scale " + go.transform.localScale;
            }
            Host.Print("[show] " + path + ": " + state);
        }
    }
}
