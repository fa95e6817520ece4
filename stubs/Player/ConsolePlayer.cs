// Stand-in for the Unity player (the host): loads the launch prefab, runs frames, takes typed
// touches and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class ConsolePlayer
    {
        public const string LaunchPrefab = "Assets/GameEntry.prefab";

        public GameObject Root { get; private set; }

        public void Start()
        {
            var prefab = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>(LaunchPrefab);
            if (prefab == null)
            {
                throw new InvalidOperationException("Launch prefab not found: " + LaunchPrefab);
            }

            Root = UnityEngine.Object.Instantiate(prefab);
            EngineLoop.Step();
        }

        /// <summary>
        /// Runs one typed command and answers what the player shows for it.
        /// </summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return string.Empty;
            }

            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "run":
                    double seconds;
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        return "usage: run SECONDS";
                    }
                    EngineLoop.Run(seconds);
                    return string.Format(CultureInfo.InvariantCulture, "ran {0} s", seconds);
                case "click":
                    return Click(arg);
                case "set":
                    return Set(arg);
                case "screen":
                    return Screen();
                case "pause":
                    EngineLoop.Pause(true);
                    EngineLoop.Step();
                    return "paused";
                case "resume":
                    EngineLoop.Pause(false);
                    EngineLoop.Step();
                    return "resumed";
                case "quit":
                    // A phone sends the pause before it closes an app.
                    Execute("pause");
                    EngineLoop.Quit();
                    return "quit";
                default:
                    return "unknown command: " + parts[0];
            }
        }

        private string Click(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "usage: click NAME";
            }

            // A click goes straight to the one matching Button or Toggle, by invoking onClick or
            // flipping isOn. This is unlike a touch in Unity, where the event system raycasts,
            // only the topmost hit object gets the click, and pointer down and up events are sent
            // first.
            var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => IsTarget(b, name)).ToList();
            var toggles = UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => IsTarget(t, name)).ToList();
            int count = buttons.Count + toggles.Count;
            if (count == 0)
            {
                return "nothing to click named " + name;
            }

            if (count > 1)
            {
                var paths = buttons.Select(b => PathOf(b.transform)).Concat(toggles.Select(t => PathOf(t.transform)));
                return "several match " + name + ": " + string.Join(", ", paths);
            }

            string path = buttons.Count == 1 ? PathOf(buttons[0].transform) : PathOf(toggles[0].transform);
            // As in Unity, an exception in a click handler is logged and the game goes on.
            try
            {
                if (buttons.Count == 1)
                {
                    buttons[0].onClick.Invoke();
                }
                else
                {
                    toggles[0].isOn = !toggles[0].isOn;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }

            EngineLoop.Step();
            return "clicked " + path;
        }

        /// <summary>
        /// Drags the active slider, or picks the option of the active dropdown, whose object path
        /// ends with NAME.
        /// </summary>
        private string Set(string arg)
        {
            int space = arg.LastIndexOf(' ');
            float value;
            if (space < 1 || !float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return "usage: set NAME VALUE";
            }

            string name = arg.Substring(0, space).Trim();
            var sliders = UnityEngine.Object.FindObjectsOfType<Slider>().Where(s => IsTarget(s, name)).ToList();
            var dropdowns = UnityEngine.Object.FindObjectsOfType<Dropdown>().Where(d => IsTarget(d, name)).ToList();
            if (sliders.Count + dropdowns.Count != 1)
            {
                return (sliders.Count + dropdowns.Count == 0 ? "nothing to set named " : "several match ") + name;
            }

            string path = sliders.Count == 1 ? PathOf(sliders[0].transform) : PathOf(dropdowns[0].transform);
            try
            {
                if (sliders.Count == 1)
                {
                    sliders[0].value = value;
                }
                else
                {
                    dropdowns[0].value = (int)value;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }

            EngineLoop.Step();
            return "set " + path + " to " + value.ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsTarget(Selectable selectable, string name)
        {
            if (!selectable.gameObject.activeInHierarchy || !selectable.enabled || !selectable.interactable)
            {
                return false;
            }

            // A canvas group that hides or blocks its children takes no touches.
            foreach (var group in selectable.GetComponentsInParent<CanvasGroup>())
            {
                if (!group.interactable || !group.blocksRaycasts)
                {
                    return false;
                }
            }

            string path = PathOf(selectable.transform);
            return path == name || path.EndsWith("/" + name, StringComparison.Ordinal);
        }

        private static string Screen()
        {
            var text = new StringBuilder();
            var windows = UnityEngine.Object.FindObjectsOfType<UGUIWindow>()
                .Where(w => w.gameObject.activeInHierarchy)
                .OrderBy(w => SortKey(w.transform), StringComparer.Ordinal);
            foreach (var window in windows)
            {
                text.AppendLine("[" + window.name.Replace("(Clone)", string.Empty) + "]");
                foreach (var component in window.GetComponentsInChildren<Component>())
                {
                    string value = ValueOf(component);
                    if (value != null)
                    {
                        text.AppendLine("  " + PathOf(component.transform, window.transform) + ": " + value);
                    }
                }
            }

            return text.ToString().TrimEnd();
        }

        private static string ValueOf(Component component)
        {
            if (component is Text label)
            {
                return string.IsNullOrEmpty(label.text) ? null : "\"" + label.text.Replace("\n", "\\n") + "\"";
            }

            if (component is Slider slider)
            {
                return slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            }

            if (component is Toggle toggle)
            {
                return toggle.isOn ? "on" : "off";
            }

            return null;
        }

        /// <summary>
        /// Object names from the root down; among siblings of one name, each gets its place as
        /// "Name[k]", so cloned rows can be told apart.
        /// </summary>
        private static string PathOf(Transform transform, Transform root = null)
        {
            var names = new List<string>();
            for (var node = transform; node != null && node != root; node = node.parent)
            {
                names.Insert(0, NameOf(node));
            }

            return string.Join("/", names);
        }

        private static string NameOf(Transform node)
        {
            string name = node.name.Replace("(Clone)", string.Empty);
            if (node.parent == null)
            {
                return name;
            }

            int index = 0, count = 0;
            for (int i = 0; i < node.parent.childCount; i++)
            {
                var sibling = node.parent.GetChild(i);
                if (sibling.name.Replace("(Clone)", string.Empty) == name)
                {
                    if (sibling == node)
                    {
                        index = count;
                    }
                    count++;
                }
            }

            return count > 1 ? name + "[" + index + "]" : name;
        }

        private static string SortKey(Transform transform)
        {
            var key = new StringBuilder();
            for (var node = transform; node != null; node = node.parent)
            {
                key.Insert(0, node.GetSiblingIndex().ToString("D4") + ".");
            }

            return key.ToString();
        }
    }
}
