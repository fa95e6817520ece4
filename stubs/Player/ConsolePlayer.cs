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

            string path;
            if (buttons.Count == 1)
            {
                path = PathOf(buttons[0].transform);
                buttons[0].onClick.Invoke();
            }
            else
            {
                path = PathOf(toggles[0].transform);
                toggles[0].isOn = !toggles[0].isOn;
            }

            EngineLoop.Step();
            return "clicked " + path;
        }

        private static bool IsTarget(Selectable selectable, string name)
        {
            if (!selectable.gameObject.activeInHierarchy || !selectable.enabled || !selectable.interactable)
            {
                return false;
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

        private static string PathOf(Transform transform, Transform root = null)
        {
            var names = new List<string>();
            for (var node = transform; node != null && node != root; node = node.parent)
            {
                names.Insert(0, node.name.Replace("(Clone)", string.Empty));
            }

            return string.Join("/", names);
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
